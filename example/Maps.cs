using System.Collections.Generic;
using UnityEngine;

// The 30 maps of SelectMapPanel.listInforMap (inactive; InforMapManager picks one as GamePlayManager.curMap): each a
// MapDetail (name, missions, drops, enemies) and a WaveManager. Five designs that together use every enemy and
// boss, taking turns and growing stronger every five maps: plain skeletons (map 1), the Buffalo (map 2), Hecarim
// (map 3), mage and archer with the Buffalo (map 4), spiders and Maokai trees (map 5).
public static class Maps
{
    // MapDetail.listMission: the text of mission id i is name1 + " " + value + name2 (id 1 has no value)
    static readonly string[,] Missions =
    {
        { "KILL", " ENEMIES" }, { "COMPLETE THE MAP", "" }, { "MAKE A COMBO OF", " HITS" },
        { "FINISH WITHIN", " SECONDS" }, { "DASH AT MOST", " TIMES" }, { "USE SKILLS AT MOST", " TIMES" }
    };

    public static GameObject[] Build(Transform parent)
    {
        GameObject[] maps = new GameObject[30];
        for (int i = 0; i < maps.Length; i++)
            maps[i] = Map(i, parent);
        return maps;
    }

    static GameObject Map(int index, Transform parent)
    {
        GameObject go = Wire.Go("Map" + (index + 1), parent, false);
        MapDetail detail = go.AddComponent<MapDetail>();
        WaveManager waves = go.AddComponent<WaveManager>();
        int tier = index / 5;
        float scale = 1 + 0.25f * tier;
        detail.mapName = "MAP " + (index + 1);
        detail.coinRewardStar = new[] { 20 * (tier + 1), 40 * (tier + 1), 80 * (tier + 1) };
        detail.listMission = new List<Mission>();
        for (int i = 0; i < Missions.GetLength(0); i++)
            detail.listMission.Add(new Mission { name1 = Missions[i, 0], name2 = Missions[i, 1] });

        // drops: one item of each type, of the tier's colour; itemDrops[i].id indexes listItems
        detail.listItems = new List<Item>();
        detail.itemDrops = new List<ItemDrop>();
        float[] weights = { 40, 30, 15, 15 };
        for (int t = 0; t < GameData.ItemTypes.Length; t++)
        {
            detail.listItems.Add(GameData.Item(GameData.ItemTypes[t], System.Math.Min(tier, 5), 1 + tier / 2).GetComponent<Item>());
            detail.itemDrops.Add(new ItemDrop { id = t, dropRate = weights[t] });
        }
        detail.dropRateItem = 20;
        detail.dropRateBoss = 100;
        detail.countDropBoss = 1;

        switch (index % 5)
        {
            case 0:     // plain skeletons, small and quick
                Enemies(detail, false, GamePlayScene.skeleton1);
                Wave(waves, 0, Mini(0, 2, 0.5f, scale));
                Wave(waves, 1, Mini(0, 3, 0.5f, scale));
                Missions3(detail, 5, 3, 120);
                break;
            case 1:     // skeletons and a bat, then the Buffalo
                Enemies(detail, true, GamePlayScene.skeleton2, GamePlayScene.bat, GamePlayScene.buffalo);
                Wave(waves, 0, Mini(0, 2, 0.5f, scale), Mini(1, 1, 1, scale));
                Wave(waves, 1, Mini(2, 1, 1, scale));
                Missions3(detail, 3, 2, 5);
                break;
            case 2:     // heavy and shield skeletons, then Hecarim and the skeletons he calls (pooled as listEnemies[0])
                Enemies(detail, true, GamePlayScene.skeleton1, GamePlayScene.skeleton3, GamePlayScene.skeleton4, GamePlayScene.hecarim);
                Wave(waves, 0, Mini(1, 1, 0.5f, scale), Mini(2, 1, 1, scale));
                Wave(waves, 1, Mini(3, 1, 1, scale));
                Missions3(detail, 2, 4, 10);
                break;
            case 3:     // mage and archer, then the Buffalo
                Enemies(detail, true, GamePlayScene.skeleton5, GamePlayScene.skeleton6, GamePlayScene.buffalo);
                Wave(waves, 0, Mini(0, 1, 0.5f, scale), Mini(1, 1, 1, scale));
                Wave(waves, 1, Mini(2, 1, 1, scale));
                Missions3(detail, 2, 5, 10);
                break;
            default:    // the spider mother, then the Maokai tree with skeletons
                Enemies(detail, false, GamePlayScene.spiderM, GamePlayScene.maokaiM, GamePlayScene.skeleton2);
                Wave(waves, 0, Mini(0, 1, 0.5f, scale));
                Wave(waves, 1, Mini(1, 1, 0.5f, scale), Mini(2, 2, 1, scale));
                Missions3(detail, 3, 2, 5);
                break;
        }
        return go;
    }

    // the enemy prefabs the waves name by index; a boss map ends with its boss
    static void Enemies(MapDetail detail, bool haveBoss, params GameObject[] enemies)
    {
        detail.listEnemies = new List<GameObject>(enemies);
        detail.haveBoss = haveBoss;
    }

    // three missions: complete the map, kill a number, and one more
    static void Missions3(MapDetail detail, int kill, int id, int value)
    {
        detail.listMissionInGame = new List<MissionInGame>
        {
            new MissionInGame { id = 1 },
            new MissionInGame { id = 0, value = kill },
            new MissionInGame { id = id, value = value }
        };
    }

    // wave n holds the camera and the player in [-10 + 5n, 10 + 5n]
    static void Wave(WaveManager waves, int n, params MiniWave[] miniWaves)
    {
        Wave wave = new Wave();
        wave.minPosCam = -10 + 5 * n;
        wave.maxPosCam = 10 + 5 * n;
        wave.miniWaves = new List<MiniWave>(miniWaves);
        waves.listWave.Add(wave);
    }

    static MiniWave Mini(int idEnemy, int count, float delay, float scale)
    {
        MiniWave mini = new MiniWave();
        mini.idEnemy = idEnemy;
        mini.countEnemy = count;
        mini.timeDelaySpawn = delay;
        mini.timeRateSpawn = 0.5f;
        mini.scaleHP = mini.scaleDamage = mini.scaleArmor = scale;
        mini.scaleCoin = mini.scaleSoul = mini.scaleSpeed = 1;
        return mini;
    }
}
