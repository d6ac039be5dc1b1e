using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The first and later starts (scene Start) and the saves and timing they rest on.
public class StartTests : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    static void NoExceptions()
    {
        // Log entries may be null, so they are checked before StartsWith.
        Assert.DoesNotContain(Debug.Logs, l => l != null && l.StartsWith("[exception]"));
    }

    [Fact]
    public void FirstStartMakesAProfileAndLoadsTheMenuOnceNamed()
    {
        TapToStart tap = Find<TapToStart>();
        Assert.True(tap.name.activeSelf);
        Assert.False(tap.tap.activeSelf);
        Assert.Equal(new[] { 100, 0, 0, 1, 24 }, new[] { PlayerProfile.GetStamina(), PlayerProfile.GetCoin(), PlayerProfile.GetGem(),
            PlayerProfile.GetDataPlayer().level, PlayerProfile.GetSlotInventory() });
        Assert.Equal(4, PlayerProfile.listSkills.listSkills.Count);
        Assert.Equal(3, PlayerProfile.listPassives.listPassives.Count);
        Assert.True(ItemsManager.instance.curSword.isSelect);
        Assert.Equal("WOODEN SWORD", ItemsManager.instance.curSword.name);

        // empty name: the warning, nothing loads
        Do("call TapToStart.GoName", "wait 1");
        Assert.True(tap.warningEmpty.activeSelf);
        Assert.Equal("Start", Scene);

        Do("call InputField.text A Hero With A Very Long Name", "call TapToStart.GoName");
        // The name is cut to its first 20 characters, so the long entry keeps only "A Hero With A
        // Very L".
        Assert.Equal("A Hero With A Very L", PlayerProfile.GetName());
        Assert.True(LoadingScene.instance.loadingScene.activeSelf);
        // The first five characters of the tip text are skipped; only the rest must be one of
        // ConstManager.TIPS.
        Assert.Contains(Wire.Get<Text>(LoadingScene.instance, "tip").text.Substring(5), ConstManager.TIPS);
        Assert.Contains("txtName: A Hero With A Very L", Do("wait 2", "show"));
        Assert.Equal("MainMenu", Scene);
        Assert.False(LoadingScene.instance.loadingScene.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void LaterStartKeepsTheProfileAndTapLoadsTheMenu()
    {
        Do("call InputField.text Hero", "call TapToStart.GoName", "wait 2");
        PlayerProfile.AddCoin(500);
        PlayerProfile.UpgradeSkill(2);
        Restart();

        Assert.Equal("Hero", PlayerProfile.GetName());
        Assert.Equal(500, PlayerProfile.GetCoin());
        TapToStart tap = Find<TapToStart>();
        Assert.False(tap.name.activeSelf);
        // After a restart the tap prompt stays hidden at 0.5 s and appears by 1.1 s.
        Do("wait 0.5");
        Assert.False(tap.tap.activeSelf);
        Do("wait 0.6");
        Assert.True(tap.tap.activeSelf);
        Assert.Contains("txtCoin: 500", Do("call TapToStart.LoadScene", "wait 2", "show"));
        Assert.Equal("MainMenu", Scene);
        // The skill upgrade made before the restart is kept.
        Assert.Equal(2, PlayerProfile.listSkills.listSkills[2].level);
        NoExceptions();
    }

    [Fact]
    public void OfflineStartShowsTheInternetWarning()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("wait 0.6");
        Assert.True(Wire.Get<GameObject>(LoadingScene.instance, "Noti").activeSelf);
        Assert.Equal("WARNING", Wire.Get<Text>(LoadingScene.instance, "titleNoti").text);
    }

    [Fact]
    public void ItemsManagerSavesItsListsAndLoadsThemInTheNextAwake()
    {
        ItemsManager.instance.AddRing(GameData.Item("Ring", 2, 1).GetComponent<Item>(), 3, 2);
        BaseItem saved = ItemsManager.instance.listRings.listRings.Single();
        Assert.True(File.Exists(Path.Combine(saveDir, "ListRing.txt")));
        Restart();

        BaseItem loaded = ItemsManager.instance.listRings.listRings.Single();
        // The loaded ring must be a new object read back in the next Awake, not the same
        // reference.
        Assert.NotSame(saved, loaded);
        Assert.Equal((saved.name, saved.star, saved.level, saved.perRateCrit), (loaded.name, loaded.star, loaded.level, loaded.perRateCrit));
        Assert.Equal(saved.options.Select(o => o.value), loaded.options.Select(o => o.value));
        // Adding a ring leaves the sword list with only its one starting sword.
        Assert.Single(ItemsManager.instance.listSwords.listSwords);
    }

    [Fact]
    public void LoadingScreenFollowsTimeAndPopUpsShow()
    {
        LoadingScene loading = LoadingScene.instance;
        loading.LoadMainMenu();
        // The bar moves in steps, not smoothly: 0 at 0.05 s, 0.1 at 0.15 s, 0.2 at 0.35 s, 0.5 at
        // 0.55 s.
        Do("wait 0.05");
        Assert.Equal(0f, loading.progressBar.fillAmount);
        Do("wait 0.1");
        Assert.Equal(0.1f, loading.progressBar.fillAmount);
        Do("wait 0.2");
        Assert.Equal(0.2f, loading.progressBar.fillAmount);
        Do("wait 0.2");
        Assert.Equal(0.5f, loading.progressBar.fillAmount);
        Assert.Equal("Start", Scene);
        // The scene changes only after about 1.05 s, and only then does the bar reach 1.
        Do("wait 0.5");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1f, loading.progressBar.fillAmount);

        loading.PopUp("not yet");
        // The pop-up shows its message in upper case.
        Assert.Contains("txtComingSoon: NOT YET", Do("show"));
    }
}
