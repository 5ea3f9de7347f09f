/*
 * Menu screen of twenty monster buttons plus a return button, driven by the context stack.
 * InitOnce finds the buttons by child path and then attaches one handler to each; a monster
 * handler plays the click tone and pushes a CharacterInfoContext keyed by a three-digit id string,
 * and the return handler pops the stack. OnEnter and OnExit show and hide this GameObject, while
 * OnPause and OnResume add nothing to the base behaviour, so this class leaves the active state
 * unchanged while another context sits above it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    public  class CraftBookView : BaseView
    {
        /// <summary>
        /// Button N maps to the child "Monster/MonsterN" and, on click, to the id string for 100 +
        /// N; button 7 opens "107" and button 19 opens "119".
        /// </summary>
        private Button buttonMonster0;
        private Button buttonMonster1;
        private Button buttonMonster2;
        private Button buttonMonster3;
        private Button buttonMonster4;
        private Button buttonMonster5;
        private Button buttonMonster6;
        private Button buttonMonster7;
        private Button buttonMonster8;
        private Button buttonMonster9;
        private Button buttonMonster10;
        private Button buttonMonster11;
        private Button buttonMonster12;
        private Button buttonMonster13;
        private Button buttonMonster14;
        private Button buttonMonster15;
        private Button buttonMonster16;
        private Button buttonMonster17;
        private Button buttonMonster18;
        private Button buttonMonster19;

        /// <summary>
        /// Closes this screen by popping the context stack instead of pushing a new one.
        /// </summary>
        private Button buttonReturn;

        /// <summary>
        /// Empty; all setup is done in InitOnce, not here.
        /// </summary>
        public CraftBookView( )
        {

        }

        /// <summary>
        /// Resolves each button by path below this view's transform; a missing child makes Find
        /// return null and the GetComponent call then throws, so the child names must match these
        /// strings exactly.
        /// </summary>
        private void Init()
        {
            buttonMonster0 = transform.Find("Monster/Monster0").GetComponent<Button>();
            buttonMonster1 = transform.Find("Monster/Monster1").GetComponent<Button>();
            buttonMonster2 = transform.Find("Monster/Monster2").GetComponent<Button>();
            buttonMonster3 = transform.Find("Monster/Monster3").GetComponent<Button>();
            buttonMonster4 = transform.Find("Monster/Monster4").GetComponent<Button>();
            buttonMonster5 = transform.Find("Monster/Monster5").GetComponent<Button>();
            buttonMonster6 = transform.Find("Monster/Monster6").GetComponent<Button>();
            buttonMonster7 = transform.Find("Monster/Monster7").GetComponent<Button>();
            buttonMonster8 = transform.Find("Monster/Monster8").GetComponent<Button>();
            buttonMonster9 = transform.Find("Monster/Monster9").GetComponent<Button>();
            buttonMonster10 = transform.Find("Monster/Monster10").GetComponent<Button>();
            buttonMonster11 = transform.Find("Monster/Monster11").GetComponent<Button>();
            buttonMonster12= transform.Find("Monster/Monster12").GetComponent<Button>();
            buttonMonster13 = transform.Find("Monster/Monster13").GetComponent<Button>();
            buttonMonster14 = transform.Find("Monster/Monster14").GetComponent<Button>();
            buttonMonster15 = transform.Find("Monster/Monster15").GetComponent<Button>();
            buttonMonster16 = transform.Find("Monster/Monster16").GetComponent<Button>();
            buttonMonster17 = transform.Find("Monster/Monster17").GetComponent<Button>();
            buttonMonster18 = transform.Find("Monster/Monster18").GetComponent<Button>();
            buttonMonster19 = transform.Find("Monster/Monster19").GetComponent<Button>();

            // Return sits directly under the view, not inside the Monster group.
            buttonReturn = transform.Find("Return").GetComponent<Button>();
        }
        /// <summary>
        /// Needs Init to have filled every field first; AddListener appends, so calling this twice
        /// would make a single click run its handler twice and push two contexts.
        /// </summary>
        private void Register()
        {
            buttonMonster0.onClick.AddListener(OnClickMonster0);
            buttonMonster1.onClick.AddListener(OnClickMonster1);
            buttonMonster2.onClick.AddListener(OnClickMonster2);
            buttonMonster3.onClick.AddListener(OnClickMonster3);
            buttonMonster4.onClick.AddListener(OnClickMonster4);
            buttonMonster5.onClick.AddListener(OnClickMonster5);
            buttonMonster6.onClick.AddListener(OnClickMonster6);
            buttonMonster7.onClick.AddListener(OnClickMonster7);
            buttonMonster8.onClick.AddListener(OnClickMonster8);
            buttonMonster9.onClick.AddListener(OnClickMonster9);
            buttonMonster10.onClick.AddListener(OnClickMonster10);
            buttonMonster11.onClick.AddListener(OnClickMonster11);
            buttonMonster12.onClick.AddListener(OnClickMonster12);
            buttonMonster13.onClick.AddListener(OnClickMonster13);
            buttonMonster14.onClick.AddListener(OnClickMonster14);
            buttonMonster15.onClick.AddListener(OnClickMonster15);
            buttonMonster16.onClick.AddListener(OnClickMonster16);
            buttonMonster17.onClick.AddListener(OnClickMonster17);
            buttonMonster18.onClick.AddListener(OnClickMonster18);
            buttonMonster19.onClick.AddListener(OnClickMonster19);

            // Unlike the monster handlers, this listener removes from the stack rather than adding
            // to it.
            buttonReturn.onClick.AddListener(OnClickReturn);

        }


        /// <summary>
        /// Every monster handler follows this pattern: play the click tone, then push a new
        /// CharacterInfoContext so its screen goes on top of this one; only the id string differs.
        /// </summary>
        private void OnClickMonster0()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // The id is passed as a string, not a number; "100" belongs to the first button,
            // Monster0.
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("100"));
        }
        private void OnClickMonster1()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("101"));
        }
        private void OnClickMonster2()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("102"));
        }
        private void OnClickMonster3()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("103"));
        }
        private void OnClickMonster4()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("104"));
        }
        private void OnClickMonster5()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("105"));
        }
        private void OnClickMonster6()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("106"));
        }
        private void OnClickMonster7()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("107"));
        }
        private void OnClickMonster8()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("108"));
        }
        private void OnClickMonster9()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("109"));
        }
        private void OnClickMonster10()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("110"));
        }
        private void OnClickMonster11()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("111"));
        }
        private void OnClickMonster12()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("112"));
        }
        private void OnClickMonster13()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("113"));
        }
        private void OnClickMonster14()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("114"));
        }
        private void OnClickMonster15()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("115"));
        }
        private void OnClickMonster16()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("116"));
        }
        private void OnClickMonster17()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("117"));
        }
        private void OnClickMonster18()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("118"));
        }
        /// <summary>
        /// Last monster button; adding a twenty-first would need a new field, a Find in Init, a
        /// listener in Register and a handler shaped like this one.
        /// </summary>
        private void OnClickMonster19()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Push(new CharacterInfoContext("119"));
        }
        private void OnClickReturn()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // The tone is played first, then the top context is popped from the stack.
            Singleton<ContextManager>.Instance.Pop();
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // The base call runs before activation, so the screen becomes visible only after the
            // base entry handling has run.
            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Deactivating after the base exit hides the whole screen, buttons included, until the
            // next OnEnter activates it again.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Only defers to the base class; the GameObject is left active here, so the buttons are
        /// not hidden by this method while a pushed context is on top.
        /// </summary>
        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        /// <summary>
        /// Likewise just the base call, with no change to the active state.
        /// </summary>
        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        public override void InitOnce()
        {
            // Init must come before Register, since Register reads the button fields Init assigns;
            // in the reverse order the first AddListener would hit a null field.
            Init();
            Register();
        }



    }
}
