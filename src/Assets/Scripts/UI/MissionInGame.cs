[System.Serializable]
public class MissionInGame
{
    public int id;      // index in MapDetail.listMission
    public int value;   // target of the mission
}
