/*
 * Loads level 4 and plays one frame in the constructor, so every test starts with CP_NewList in
 * place. The tests check how StartManual parses message templates from the selected language file
 * and keeps only the properly closed ones. They then check how NewsPierwszeWideo and Powiadomienie
 * turn a template or a like or subscription into a notification row. Each new row is stacked 87
 * units above the previous one, and the Powiadomienia container moves 87 units down per row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NotificationTests : SceneTests
{
    private readonly CP_NewList newList;

    public NotificationTests()
    {
        Scenes.Level4(Url);
        Play(1f / 30f);
        newList = Get<CP_NewList>();
    }

    [Fact]
    public void StartManualStoresTheClosedTemplatesOfTheSelectedLanguageAndLogsTheOthers()
    {
        newList.StartManual();
        // Two closed templates are expected. The first keeps its name, list type 3, the message
        // and like flags, the avatar, the subject, the user and the raw body lines with their #0
        // placeholder.
        Assert.Equal(2, newList.BazaListow.Count);
        SzablonListy first = newList.BazaListow[0];
        Assert.Equal(("PierwszeWideo", 3, true, false), (first.nameElement, first.IdTypListu, first.DataList.wiadomosc, first.DataList.Like));
        Assert.Equal(("Widz", "Twoje pierwsze wideo", "Widz"), (first.DataList.Avatar.name, first.DataList.Temat, first.DataList.Uzytkownik));
        Assert.Equal(new[] { "Gratulacje! Właśnie obejrzałem Twój pierwszy film:", "#0", "Tak trzymaj!" }, first.DataList.text);
        Assert.Equal(("Studio", 4), (newList.BazaListow[1].DataList.Avatar.name, newList.BazaListow[1].DataList.text.Count));

        // Switching the saved index to 1 makes StartManual read the English file, so the template
        // names come out in English.
        PlayerPrefs.SetInt("LanguagesFile_##TT", 1);
        newList.BazaListow.Clear();
        newList.StartManual();
        Assert.Equal("FirstVideo", newList.BazaListow[0].nameElement);

        newList.BazaListow.Clear();
        // List 2 is opened but followed by an end marker for list 3, and list 4 is never ended.
        // Neither template is stored, and one error is logged for each.
        newList.LanguagesFile[1] = new TextAsset("#List_2_Start [A]\n& T\n#List_3_End\n#List_4_Start [B]\n^ X\n") { name = "Broken" };
        newList.StartManual();
        Assert.Empty(newList.BazaListow);
        Assert.Equal(2, Debug.Errors.Count);
        Assert.StartsWith("List [2] nie został zamknięty", Debug.Errors[0]);
        Assert.Contains("#List_4_End", Debug.Errors[1]);
    }

    [Fact]
    public void AMessageRowIsClonedAboveTheOneBeforeWithItsTextsAndFilledBody()
    {
        newList.StartManual();
        // A null user falls back to the template's user. The variables fill the #0 and #1
        // placeholders in order.
        newList.NewsPierwszeWideo(0, null, new List<ZmiennaListy> { new ZmiennaListy { Text = "Vlog" } });
        newList.NewsPierwszeWideo(1, "Ania", new List<ZmiennaListy> { new ZmiennaListy { Text = "Gra" }, new ZmiennaListy { Text = "100 zł" } });

        List<Listy> messages = newList.centrumPowiadomien.Wiadomosci;
        // Each body line ends with a newline, including the last one.
        Assert.Equal(("Widz", "Gratulacje! Właśnie obejrzałem Twój pierwszy film:\nVlog\nTak trzymaj!\n"), (messages[0].Uzytkownik, messages[0].text));
        Assert.Equal(("Ania", "Chcemy zareklamować u Ciebie grę:\nGra\nZapłacimy:\n100 zł\n"), (messages[1].Uzytkownik, messages[1].text));
        GameObject first = newList.centrumPowiadomien.PoleList[0], second = newList.centrumPowiadomien.PoleList[1];
        Assert.Equal(new[] { "Gratulacje!", "Masz nową wiadomość", "Otwórz, aby przeczytać" }, Texts(first));
        Assert.Equal("Nowa wiadomość", Texts(second)[0]);
        Assert.True(first.transform.Find("0").gameObject.active && second.transform.Find("1").gameObject.active);
        // Rows build upward: the first sits 87 above GO, the second 87 above the first. With two
        // rows, Powiadomienia sits at -174.
        Assert.Equal(newList.GO.transform.localPosition.y + 87f, first.transform.localPosition.y);
        Assert.Equal(first.transform.localPosition.y + 87f, second.transform.localPosition.y);
        Assert.Equal(-174f, newList.Powiadomienia.localPosition.y);
        Assert.Equal("Widz", first.transform.Find("Avatar").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AMessageFromATemplateWithNoAvatarGetsARowWithNoPicture()
    {
        // Template [Bez] names avatar X. The test expects the row built from it to show no sprite,
        // while the body still fills as normal.
        newList.LanguagesFile[0] = new TextAsset("#List_2_Start [Z]\n^ Widz.png\n_ #0;\n#List_2_End\n#List_4_Start [Bez]\n^ X\n_ #0;\n#List_4_End\n") { name = "Test" };
        newList.StartManual();
        newList.NewsPierwszeWideo(0, null, new List<ZmiennaListy> { new ZmiennaListy { Text = "Jeden" } });
        newList.NewsPierwszeWideo(1, null, new List<ZmiennaListy> { new ZmiennaListy { Text = "Dwa" } });

        Assert.Equal(new[] { "Jeden\n", "Dwa\n" }, newList.centrumPowiadomien.Wiadomosci.ConvertAll(message => message.text));
        Assert.Null(newList.centrumPowiadomien.PoleList[1].transform.Find("Avatar").GetComponent<Image>().sprite);
    }

    [Theory]
    [InlineData(true, "Nowe polubienie", "polubił Twój film i ma 120 subskrybentów")]
    [InlineData(false, "Nowa subskrypcja", "subskrybuje Twój kanał i ma 120 subskrybentów")]
    public void ALikeOrSubscriptionRowHasNoButton(bool like, string action, string subscribers)
    {
        // Arguments are the user, the avatar, like (true) or subscription (false), and the
        // subscriber count shown in the third text.
        newList.Powiadomienie("Kasia", newList.loadGame.AvatarsWiadomosc[1], like, 120);

        GameObject row = newList.centrumPowiadomien.PoleList[0];
        Assert.Equal(new[] { action, "Użytkownik Kasia", subscribers }, Texts(row));
        // Likes and subscriptions get no open button. One row moves Powiadomienia down by a single
        // 87 step.
        Assert.False(row.transform.Find("Button").gameObject.active);
        Assert.Equal(-87f, newList.Powiadomienia.localPosition.y);
    }

    private static string[] Texts(GameObject row)
    {
        // Each row reads its action text, Text1, and Text2 nested under Text1.
        Transform text1 = row.transform.Find("Text1");
        return new[] { row.transform.Find("TextCzynnosc").GetComponent<Text>().text, text1.GetComponent<Text>().text, text1.Find("Text2").GetComponent<Text>().text };
    }
}
