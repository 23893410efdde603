/*
 * On Initialize, gives the player a random five-character id drawn from the digit and lowercase
 * table if PersistentGameStateManager has none stored. GetUserId reads the id back from there.
 */
using UnityEngine;
using System.Text;

public class UserManager : Manager<UserManager>
{
    private const string charTable = "0123456789qwertyuiopasdfghjklzxcvbnm";
    private const int length = 5;

    protected override void Initialize()
    {
        if (!PersistentManager<PersistentGameStateManager>.Instance.HasUserId())
        {
            PersistentManager<PersistentGameStateManager>.Instance.SetUserId(Generate());
        }
    }

    public string GetUserId()
    {
        return PersistentManager<PersistentGameStateManager>.Instance.GetUserId();
    }

    protected string Generate()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < length; ++i)
        {
            // The upper bound of the integer Range is exclusive, so every index falls inside the
            // table.
            sb.Append(charTable[UnityEngine.Random.Range(0, charTable.Length)]);
        }
        return sb.ToString();
    }
}
