/*
 * Empty component: its Start and Update callbacks do nothing.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class MonsterFactory : MonoBehaviour
{
	void Start ()
	{

	}

	void Update ()
	{
		
	}
}
