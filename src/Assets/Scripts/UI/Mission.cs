/// <summary>
/// A serializable mission holding two name strings, name1 and name2.
/// </summary>
[System.Serializable]
public class Mission
{
    public string name1;
    public string name2;
}
