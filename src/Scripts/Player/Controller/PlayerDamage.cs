[System.Serializable]
public class PlayerDamage
{
    public float damage;    // -1 means one hit kill
    public bool isCrit;
}
