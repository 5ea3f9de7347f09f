/*
 * Three music tracks followed by Max, which equals the number of tracks.
 */
namespace ZendaRa
{
    public enum MusicType
    {

        Music_HomeScene,
        Music_CompoundView,
        Music_FightScene,

        Max
    }
}
