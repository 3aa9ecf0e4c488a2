/*
 * Drives the game headlessly through the static Engine and Program: each test starts with
 * Program.Register, loads or clicks into a scene, and advances time with frames, Engine.Run or
 * commands. It then checks objects found by name or through the GamePlayControler's pools. All
 * tests share Engine's static objects, scene and Time.timeScale, which is why parallel test runs
 * are turned off. Drop stages a single falling document, so that scoring and level changes can be
 * checked with exact numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// One frame runs so the scene's set-up is done before the controller is read, and Find sees
    /// only active objects.
    /// </summary>
    static GamePlayControler Play()
    {
        Program.Register();
        Engine.Load(1);
        Engine.Frame();
        return GameObject.Find("GameController").GetComponent<GamePlayControler>();
    }

    // No politicians come: only the test's own documents fall.
    static GamePlayControler Quiet()
    {
        var gp = Play();
        gp.StopCoroutine("SpownWaves");
        return gp;
    }

    /// <summary>
    /// Engine.Objects holds inactive objects too, so the whole pool is counted, and leaving out the
    /// prefab gives 5 right after set-up.
    /// </summary>
    static List<GameObject> Politicians(GamePlayControler gp) =>
        Engine.Objects.Where(o => o.GetComponent<PoliticsController>() != null && o != gp.prefabPolitycySprite).ToList();

    /// <summary>
    /// Reuses an inactive pooled document but with chosen points and kind, and includeInactive is
    /// needed because the document is still inactive. Two seconds of running let it reach the
    /// Prezydent at x 0, or the border when x is 5.
    /// </summary>
    static GameObject Drop(GamePlayControler gp, float x, int points, bool good)
    {
        var document = gp.poolDocuments.First(d => !d.activeSelf);
        var dc = document.GetComponentInChildren<DocumentsController>(true);
        dc.Points = points;
        dc.IsGoodPolitics = good;
        document.transform.position = new Vector3(x, 0);
        document.SetActive(true);
        document.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -gp.DocumentSpeed), ForceMode2D.Impulse);
        Engine.Run(2);
        return document;
    }

    /// <summary>
    /// Single throws unless exactly one points label is showing, so read it right after a Drop,
    /// before the label is hidden again.
    /// </summary>
    static Text Label(GamePlayControler gp) => gp.DocumentsPointsPool.Single(p => p.activeSelf).GetComponent<Text>();

    /// <summary>
    /// The tests read the first slider as how far the score is below zero and the second as how far
    /// it is above.
    /// </summary>
    static Slider[] Sliders() => GameObject.Find("PanelBarNew").GetComponentsInChildren<Slider>();

    static float X(string name) => GameObject.Find(name).transform.position.x;

    [Fact]
    public void MainMenuThrowsADocumentFromEachEdgeInTurnTowardsPrezio()
    {
        Program.Register();
        // Document 0 appears near the right edge first, and two seconds later document 1 appears
        // near the left edge while 0 has moved in to between x 0 and 2.
        Engine.Run(2.1f);
        Assert.InRange(X("0"), 7f, 8.8f);
        Assert.Null(GameObject.Find("1"));
        Engine.Run(2);
        Assert.InRange(X("1"), -8.8f, -7f);
        Assert.InRange(X("0"), 0f, 2f);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndExitAndEscapeQuit()
    {
        Program.Register();
        Program.Command("Play");
        Assert.Equal(1, Engine.Scene);
        Program.Register();
        Program.Command("Info");
        Assert.Equal(2, Engine.Scene);
        Program.Register();
        Program.Command("Exit");
        Assert.True(Engine.HasQuit);
        Program.Register();
        Program.Command("Escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void InfoBackReturnsToTheMainMenu()
    {
        Program.Register();
        Engine.Load(2);
        Program.Command("Back");
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void StartCommandsClickOnlyShowingButtonsAndPrintTheStatus()
    {
        Program.Register();
        Assert.StartsWith("scene 1 |", Program.Command("Play"));
        // A button that is not showing is not clicked, and the reply says so ahead of the status,
        // so the time scale stays 1.
        Assert.StartsWith("no Resume showing; scene 1 |", Program.Command("Resume"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Prezydent (6.00, -3.50)", Program.Command("Right 1"));
        Assert.Contains("| DimingPausePanel | Resume | Menu |", Program.Command("Pause"));
    }

    [Fact]
    public void GamePlaySetUpMovesTheBordersOutAndMakesThePools()
    {
        var gp = Play();
        // halfWidth is about 8.889, so LeftBand is expected at −9.389, KeyHelper at 7.389 and the
        // politics borders at ±10.389, compared to three decimals.
        float halfWidth = 5 * 16f / 9;
        Assert.Equal(-halfWidth - 0.5f, X("LeftBand"), 3);
        Assert.Equal(halfWidth + 0.5f, X("RightBand"), 3);
        Assert.Equal(halfWidth - 1.5f, X("KeyHelper"), 3);
        Assert.Equal(-halfWidth - 1.5f, X("LeftPoliticsBorder"), 3);
        Assert.Equal(halfWidth + 1.5f, X("RightPoliticsBorder"), 3);
        Assert.Equal(5, Politicians(gp).Count);
        Assert.Equal(10, gp.poolDocuments.Length);
        Assert.Equal(20, gp.DocumentsPointsPool.Length);
        Assert.Equal(new[] { "0", "3RP", "4RP" }, new[] { gp.PointsValue.text, gp.LeftRP.text, gp.RightRP.text });
    }

    [Fact]
    public void PoliticiansComeEveryTwoSecondsFromTheRightAndGoAtTheLeftBorder()
    {
        var gp = Play();
        var kinds = gp.GetComponent<KindOfPoliticians>();
        // The face sprite identifies the data entry the politician was built from, whose body
        // sprite and value must then match, and he starts between x 8 and the right edge, walking
        // left.
        Engine.Run(1.1f);
        var first = Politicians(gp).Single(p => p.activeSelf);
        var pc = first.GetComponent<PoliticsController>();
        var body = first.transform.FindChild("Body");
        var data = (pc.IsGoodPolitics ? kinds.GoodPoliticsDataArray : kinds.BadPoliticsDataArray)
            .Single(d => d.FaceImage == body.FindChild("Head").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(data.BodyImage, body.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(data.Value, pc.Points);
        Assert.InRange(first.transform.position.x, 8f, 5 * 16f / 9);
        Assert.Equal(-gp.speedPolitics, first.GetComponent<Rigidbody2D>().velocity.x);
        // A second politician comes two seconds later, and by 9.1 seconds in all the first one has
        // been deactivated.
        Engine.Run(2);
        Assert.Equal(2, Politicians(gp).Count(p => p.activeSelf));
        Engine.Run(6);
        Assert.False(first.activeSelf);
    }

    [Fact]
    public void APoliticianThrowsDocumentsWithHisPointsAndKind()
    {
        var gp = Play();
        // Documents appear at their thrower's x, which is how the thrower is identified.
        for (int i = 0; i < 300 && gp.poolDocuments.All(d => !d.activeSelf); i++)
            Engine.Frame();
        var document = gp.poolDocuments.Single(d => d.activeSelf);
        var thrower = Politicians(gp).Single(p => p.activeSelf && p.transform.position.x == document.transform.position.x);
        var dc = document.GetComponentInChildren<DocumentsController>();
        Assert.Equal(thrower.GetComponent<PoliticsController>().Points, dc.Points);
        Assert.Equal(thrower.GetComponent<PoliticsController>().IsGoodPolitics, dc.IsGoodPolitics);
        Assert.Equal(-gp.DocumentSpeed, document.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void AfterSixThrowsAPoliticiansDocumentsFallFaster()
    {
        var gp = Quiet();
        // Only this hand-placed politician throws, and a document still at exactly y 2.24 is in
        // its first frame, so each throw adds one speed.
        var standing = Politicians(gp)[0];
        standing.transform.position = new Vector3(5, 2.24f);
        standing.SetActive(true);
        var speeds = new List<float>();
        for (int i = 0; i < 1500 && speeds.Count < 7; i++)
        {
            Engine.Frame();
            speeds.AddRange(gp.poolDocuments.Where(d => d.activeSelf && d.transform.position.y == 2.24f).Select(d => -d.GetComponent<Rigidbody2D>().velocity.y));
        }
        Assert.Equal(new[] { 3f, 3f, 3f, 3f, 3f, 3f, 3.2f }, speeds);
    }

    [Fact]
    public void ThrowDocumentDropsOneDocumentStraightDownFromItsHolder()
    {
        Program.Register();
        Engine.Load(2);
        // Keeping the prefab inactive limits Single to the clone; dropped from y 2 at speed 2,
        // after one second the clone is near y 0.
        var prefab = new GameObject("Thrown");
        prefab.SetActive(false);
        var holder = new GameObject("Holder");
        holder.transform.position = new Vector3(3, 2);
        var thrower = holder.AddComponent<ThrowDocument>();
        thrower.prefabDokument = prefab;
        thrower.SpeedDokument = 2;
        Engine.Run(1);
        var thrown = Engine.Objects.Single(o => o.name == "Thrown" && o.activeSelf);
        Assert.Equal(3, thrown.transform.position.x);
        Assert.InRange(thrown.transform.position.y, 0f, 0.1f);
    }

    [Fact]
    public void ArrowsMoveThePresidentBetweenTheBandsAndHeTurnsToTheDocument()
    {
        var gp = Quiet();
        // Right 3 and Left 4 stop him between 8 and 8.139 from the centre on either side, and a
        // document landing to his left flips localScale.x to −1.
        Program.Command("Right 3");
        Assert.InRange(X("Prezydent"), 8f, 5 * 16f / 9 - 0.75f);
        Program.Command("Left 4");
        float x = X("Prezydent");
        Assert.InRange(x, -5 * 16f / 9 + 0.75f, -8f);
        Drop(gp, x - 0.5f, 10, false);
        Assert.Equal(-1, gp.Prezydent.transform.localScale.x);
        Drop(gp, x + 0.5f, 10, false);
        Assert.Equal(1, gp.Prezydent.transform.localScale.x);
    }

    [Fact]
    public void ACaughtDocumentVanishesAddsItsPointsAndShowsThemForAWhile()
    {
        var gp = Quiet();
        // At x 0 the Prezydent catches the document, its 10 points go to his total, and the label
        // is gone within 0.3 seconds.
        var document = Drop(gp, 0, 10, false);
        Assert.False(document.activeSelf);
        Assert.Equal(10, gp.Prezydent.GetComponent<PlayerControlerScript>().ZebranePodpisy);
        Assert.Equal("10", Label(gp).text);
        Engine.Run(0.3f);
        Assert.All(gp.DocumentsPointsPool, p => Assert.False(p.activeSelf));
    }

    [Fact]
    public void AMissedDocumentVanishesOnTheBorderAndTakesItsPointsOff()
    {
        var gp = Quiet();
        // The border keeps the missed total as a positive 10, while the label and the score show
        // −10.
        var document = Drop(gp, 5, 10, false);
        Assert.False(document.activeSelf);
        Assert.Equal(10, gp.DocumentsBorder.GetComponent<DocumentsBorderScript>().ZebranePodpisy);
        Assert.Equal("-10", Label(gp).text);
        Assert.Equal("-10", gp.PointsValue.text);
    }

    [Theory]
    [InlineData(0, false, "yellow", "podpis")]
    [InlineData(0, true, "red", "error")]
    [InlineData(5, false, "red", "error")]
    [InlineData(5, true, "yellow", "podpis")]
    public void ALabelsColourAndSoundFollowTheDocumentsKindAndFate(float x, bool good, string colour, string sound)
    {
        var gp = Quiet();
        // Good documents carry negative points. A caught bad or missed good document gives yellow
        // and podpis, while a caught good or missed bad one gives red and error.
        Drop(gp, x, good ? -10 : 10, good);
        Assert.Equal(colour == "yellow" ? Color.yellow : Color.red, Label(gp).color);
        Assert.Equal(sound, gp.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void TheScoreAndItsSliderFollowCaughtLessMissedPoints()
    {
        var gp = Quiet();
        // Catching 30 and then missing 50 gives 30 − 50 = −20, and the sliders go from [0, 30] to
        // [20, 0].
        Drop(gp, 0, 30, false);
        Assert.Equal("30", gp.PointsValue.text);
        Assert.Equal(new[] { 0f, 30f }, Sliders().Select(s => s.value));
        Drop(gp, 5, 50, false);
        Assert.Equal("-20", gp.PointsValue.text);
        Assert.Equal(new[] { 20f, 0f }, Sliders().Select(s => s.value));
    }

    [Fact]
    public void TheChairmanApprovesEachHundredSignedAndFrownsAtEachHundredGood()
    {
        var gp = Quiet();
        // Caught bad and caught good are totalled apart from the score: after +90 and −90 the
        // score is 0, yet 10 more of either kind reaches 100 and shows its face, the positive one
        // for under a second.
        Drop(gp, 0, 90, false);
        Drop(gp, 0, -90, true);
        Assert.False(gp.JarekPositiveSprite.activeSelf || gp.JarekNegativeSprite.activeSelf);
        Drop(gp, 0, 10, false);
        Assert.True(gp.JarekPositiveSprite.activeSelf);
        Engine.Run(1);
        Assert.False(gp.JarekPositiveSprite.activeSelf);
        Drop(gp, 0, -10, true);
        Assert.True(gp.JarekNegativeSprite.activeSelf);
    }

    [Fact]
    public void MaxPointsLeadsUpTheLevelsToTheWin()
    {
        var gp = Quiet();
        // Each climb to MaxPoints pauses on NextLevelPanel, and Next raises both RP labels and
        // resets the score; the third climb, from 5RP/6RP, ends on WinPanel instead.
        Drop(gp, 0, gp.MaxPoints, false);
        Assert.True(gp.NextLevelPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Program.Command("Next");
        Assert.Equal(new[] { "4RP", "5RP", "0" }, new[] { gp.LeftRP.text, gp.RightRP.text, gp.PointsValue.text });
        Assert.Equal(1, Time.timeScale);
        Drop(gp, 0, gp.MaxPoints, false);
        Program.Command("Next");
        Assert.Equal(new[] { "5RP", "6RP" }, new[] { gp.LeftRP.text, gp.RightRP.text });
        Drop(gp, 0, gp.MaxPoints, false);
        Assert.True(gp.WinPanel.activeSelf);
        Assert.False(gp.NextLevelPanel.activeSelf);
        Program.Command("Menu");
        Assert.Equal(0, Engine.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MinusMaxPointsLeadsDownTheLevelsAndIn3RPToGameOver()
    {
        var gp = Quiet();
        // From 5RP/6RP each missed MaxPoints steps a level down, and a miss at 3RP/4RP ends the
        // game, clears the pools and returns to scene 0 three to four seconds later.
        for (int i = 0; i < 2; i++)
        {
            Drop(gp, 0, gp.MaxPoints, false);
            Program.Command("Next");
        }
        Drop(gp, 5, gp.MaxPoints, false);
        Assert.True(gp.PreviousLevelPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Program.Command("Previous");
        Assert.Equal(new[] { "4RP", "5RP", "0" }, new[] { gp.LeftRP.text, gp.RightRP.text, gp.PointsValue.text });
        Drop(gp, 5, gp.MaxPoints, false);
        Program.Command("Previous");
        Assert.Equal(new[] { "3RP", "4RP" }, new[] { gp.LeftRP.text, gp.RightRP.text });
        Drop(gp, 5, gp.MaxPoints, false);
        Assert.True(gp.GameOverPanel.activeSelf);
        Assert.False(gp.PreviousLevelPanel.activeSelf);
        Assert.Null(gp.poolDocuments);
        Assert.Empty(Politicians(gp));
        Engine.Run(3);
        Assert.Equal(1, Engine.Scene);
        Engine.Run(1);
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void EscapeOrPauseFreezesTheGameUntilEscapeOrResumeAndMenuLeaves()
    {
        var gp = Play();
        // While paused, a politician stays put through a one-second Wait, and Menu chosen from the
        // pause leaves with timeScale back at 1.
        Engine.Run(1.5f);
        var first = Politicians(gp).Single(p => p.activeSelf);
        Program.Command("Escape");
        float x = first.transform.position.x;
        Program.Command("Wait 1");
        Assert.Equal(x, first.transform.position.x);
        Assert.True(GameObject.Find("DimingPausePanel").activeSelf);
        Program.Command("Escape");
        Assert.Null(GameObject.Find("DimingPausePanel"));
        Assert.Equal(1, Time.timeScale);
        Program.Command("Pause");
        Assert.Equal(0, Time.timeScale);
        Program.Command("Resume");
        Assert.Equal(1, Time.timeScale);
        Program.Command("Pause");
        Program.Command("Menu");
        Assert.Equal(0, Engine.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KindOfPoliticiansChoosesSevenBadInTenAndSetsTheKind()
    {
        // Marking every bad entry good first shows that the method sets the flag itself. Seven bad
        // in ten would give 1400 of 2000 picks, and 1200 to 1600 pass.
        var kinds = Play().GetComponent<KindOfPoliticians>();
        for (int i = 0; i < kinds.BadPoliticsDataArray.Length; i++)
            kinds.BadPoliticsDataArray[i].IsGoodPolitics = true;
        var picks = Enumerable.Range(0, 2000).Select(_ => kinds.GetRandomBadGoodPolitics()).ToList();
        Assert.All(picks, p => Assert.Equal(kinds.GoodPoliticsDataArray.Any(g => g.Name == p.Name), p.IsGoodPolitics));
        Assert.InRange(picks.Count(p => !p.IsGoodPolitics), 1200, 1600);
    }
}
