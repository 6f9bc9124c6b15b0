/*
 * Records which tutorials were seen by keeping their IDs in one saved string, each followed by a
 * semicolon, for example "Welcome;". HasBeenSeen tests whether the ID's name occurs in that
 * string. MarkAsSeen appends a new ID and saves at once, and Reset deletes the key so every
 * tutorial counts as unseen.
 */
using Produktivkeller.SimpleSaveSystem.Player_Prefs_Wrapper;

namespace _scripts._by_scene._store._tutorial;

public static class TutorialTracker
{
    private const string SEEN_TUTORIALS_KEY = "SeenTutorials";
    
    public static bool HasBeenSeen(TutorialId tutorialId)
    {
        return PlayerPrefsGeneric.GetString(SEEN_TUTORIALS_KEY).Contains(tutorialId.ToString());
    }

    public static void MarkAsSeen(TutorialId tutorialId)
    {
        var seenTutorials = PlayerPrefsGeneric.GetString(SEEN_TUTORIALS_KEY);
        
        if (seenTutorials.Contains(tutorialId.ToString()))
        {
            return;
        }

        seenTutorials = seenTutorials + tutorialId + ";";
        PlayerPrefsGeneric.SetString(SEEN_TUTORIALS_KEY, seenTutorials);
        PlayerPrefsGeneric.Save();
    }

    public static void Reset()
    {
        PlayerPrefsGeneric.DeleteKey(SEEN_TUTORIALS_KEY);
        PlayerPrefsGeneric.Save();
    }
}
