using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("In-process scene", DisableParallelization = true)]
public class InProcessSceneCollection { }

/// <summary>Game.ShowBigMessageOK, and Game.ShowMessageItem with no item, called in-process
/// (nothing in the program calls them with these).</summary>
[Collection("In-process scene")]
public class BigMessageTests
{
    [Fact]
    public void ShowBigMessageOKShowsTextAndOkThatCloses()
    {
        // Application.persistentDataPath reads GAME_SAVE_DIR; the scene is static, so the root is destroyed after.
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Directory.CreateTempSubdirectory("td-big").FullName);
        var root = new GameObject("Game");
        try
        {
            var game = root.AddComponent<Game>();
            Engine.RunFrames(2);
            bool closed = false;
            game.ShowBigMessageOK("Big news", () => closed = true);
            Engine.RunFrame();
            var box = GameObject.FindExisting("Game/Messages/MSG1Big");
            Assert.True(box.activeInHierarchy);
            Assert.Equal("Big news", box.transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal("OK", GameObject.FindExisting("Game/Messages/MSG1Big/btn1/Text").GetComponent<Text>().text);
            Engine.Click(GameObject.FindExisting("Game/Messages/MSG1Big/btn1"));
            Assert.False(box.activeSelf);
            Assert.True(closed);

            // A message with no item hides the item slot and keeps the OK that closes it.
            game.ShowMessageItem("Nothing won", null);
            var itemBox = GameObject.FindExisting("Game/Messages/MSGItem");
            Assert.False(itemBox.transform.Find("item").gameObject.activeSelf);
            Engine.Click(GameObject.FindExisting("Game/Messages/MSGItem/btn1"));
            Assert.False(itemBox.activeSelf);
        }
        finally
        {
            UnityEngine.Object.Destroy(root);
        }
    }
}

/// <summary>Helpers that no run reaches with a bad input.</summary>
[Collection("In-process scene")]
public class HelperSlipTests
{
    [Fact]
    public void WrapStringCutsAWordOfMoreThanFiveWidths()
    {
        Assert.Equal("go\nab\ncd\nef\ngh\nij\nkl", MyMath.WrapString("go abcdefghijkl", 2));
    }

    [Fact]
    public void ProgressBarWithMaxZeroShowsTheValue()
    {
        var bar = new GameObject("bar").AddComponent<ProgressBar>();
        bar.Init();
        bar.setValue(7, 0);
        Assert.Equal("7", bar.transform.Find("edCaption").GetComponent<Text>().text);
        UnityEngine.Object.Destroy(bar.gameObject);
    }
}
