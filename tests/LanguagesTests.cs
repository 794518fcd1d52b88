/*
 * Checks that each of the four language loaders, given the language index saved in PlayerPrefs,
 * reads its own lines on the first frame and then disables itself. Index 0 gives the Polish lines
 * and index 1 the English ones.
 */
using UnityEngine;
using Xunit;

public class LanguagesTests
{
    [Theory]
    [InlineData(0, "Zamknij", "Nudy, nie polecam.", "Poziom 1: Początkujący")]
    [InlineData(1, "Close", "Boring, not for me.", "Level 1: Beginner")]
    public void EachLoaderReadsItsLinesOfTheSelectedLanguageAtStart(int language, string close, string markedComment, string firstCareer)
    {
        Engine.Reset(4);
        PlayerPrefs.SetInt("LanguagesFile_##TT", language);
        GameObject holder = new GameObject("Languages");
        Languages languages = Loader<Languages>(holder, "@");
        LanguagesTitle title = Loader<LanguagesTitle>(holder, "~");
        LanguagesComments comments = Loader<LanguagesComments>(holder, "!");
        LanguagesKariera kariera = Loader<LanguagesKariera>(holder, "+");

        Engine.Frame(1f / 30f);

        Assert.Equal(close, languages.TextString[166]);
        Assert.True(languages.TextString.Count > 268);
        Assert.Equal("", languages.TextString[3]);
        Assert.Equal(3, title.TextString.Count);
        // The second comment carries a "22" prefix, and the first one must not start with "2".
        Assert.Equal("22" + markedComment, comments.TextString[1]);
        Assert.False(comments.TextString[0].StartsWith("2"));
        Assert.StartsWith(firstCareer + "\n", kariera.TextKariera[0]);
        Assert.Equal(5, kariera.TextKariera[0].Split('\n').Length - 1);
        // Career lines are grouped five to an entry, rounding up. For example, 12 lines give (12 +
        // 4) / 5 = 3 entries.
        Assert.Equal((kariera.TextString.Count + 4) / 5, kariera.TextKariera.Count);
        Assert.Equal("2", kariera.TextString[273]);
        Assert.False(languages.enabled || title.enabled || comments.enabled || kariera.enabled);
    }

    private static T Loader<T>(GameObject holder, string id) where T : MonoBehaviour, new()
    {
        // The loader fields are set through dynamic because the constraint only makes T a
        // MonoBehaviour, so IDLoad and LanguagesFile are not reachable through T.
        dynamic loader = holder.AddComponent<T>();
        loader.IDLoad = id;
        loader.LanguagesFile = Scenes.LanguageFiles();
        return (T)loader;
    }
}
