/// <summary>
/// Holds an account's ids, name, save time, country and a key as public fields.
/// </summary>
public class Player
{
    public int id;//账户id
    public int sid;
    public string name;
    public string save_time;
    public int country_id;//国家id
    public int rnd_key;
}
