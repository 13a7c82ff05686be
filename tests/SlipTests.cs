using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("In-process scene", DisableParallelization = true)]
public class InProcessSceneCollection { }

/// <summary>Issue 7: Game.ShowBigMessageOK, called in-process (nothing in the program calls it yet).</summary>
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
        }
        finally
        {
            UnityEngine.Object.Destroy(root);
        }
    }
}
