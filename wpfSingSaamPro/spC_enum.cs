/*
 * Declares option sets for playback and selection. Selections and splayGroups list the same seven
 * names in the same order, so their values match, from voorspel as 0 to none as 6, and a cast
 * between them maps name to name.
 */
namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Here none is last, so default(Selections) is voorspel, not none.
    /// </summary>
    public enum Selections
           {
               voorspel
               , voorafsang
               , extra
               , liturgie
               , kollekte
               , naspel
               , none
           }

           public enum sPlayCommands
           {
               PlayRandom
               , PlaySequince
               , none
           }
    /// <summary>
    /// The commands of a group's AdvancedControls; none is the default.
    /// </summary>
    public enum Commands
    {
        none
        , Play
        , RandomPlay
        , Stop
        , FailStop
    }
    public enum splayGroups
           {
               voorspel
               , voorafsang
               , extra
               , liturgie
               , kollekte
               , naspel
               , none
           }
}
