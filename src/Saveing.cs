/*
 * Stores player progress in PlayerPrefs under fixed keys: SaveData writes the chosen character,
 * money and nine skin values from a Shop, and LoadData reads the same keys back into a SavePersis.
 * LoadLevel and SaveLevel keep the current level index separately. Keys never set read back as 0,
 * so a first run starts at level 0 with no money.
 */
using UnityEngine;

/// <summary>
/// Plain holder for one LoadData result; SaveData reads from Shop, not from this type.
/// </summary>
public class SavePersis
{
    public int Money { get; set; }
    public int Char { get; set; }

    public int Skin0 { get; set; }
    public int Skin1 { get; set; }
    public int Skin2 { get; set; }
    public int Skin3 { get; set; }
    public int Skin4 { get; set; }
    public int Skin5 { get; set; }
    public int Skin6 { get; set; }
    public int Skin7 { get; set; }
    public int Skin8 { get; set; }

}

public class Saved
{

    /// <summary>
    /// shop.Skin needs at least nine entries, one per skin key.
    /// </summary>
    public static void SaveData(Shop shop)
    {

        PlayerPrefs.SetInt("CharNo", shop.Charaterint);

        PlayerPrefs.SetInt("Money", shop.Money);

        PlayerPrefs.SetInt("Skin0", shop.Skin[0]);

        PlayerPrefs.SetInt("Skin1", shop.Skin[1]);

        PlayerPrefs.SetInt("Skin2", shop.Skin[2]);

        PlayerPrefs.SetInt("Skin3", shop.Skin[3]);

        PlayerPrefs.SetInt("Skin4", shop.Skin[4]);

        PlayerPrefs.SetInt("Skin5", shop.Skin[5]);

        PlayerPrefs.SetInt("Skin6", shop.Skin[6]);

        PlayerPrefs.SetInt("Skin7", shop.Skin[7]);

        PlayerPrefs.SetInt("Skin8", shop.Skin[8]);

    }

    public static SavePersis LoadData()
    {

        SavePersis save = new SavePersis();

        save.Char = PlayerPrefs.GetInt("CharNo");


        save.Money = PlayerPrefs.GetInt("Money");

        save.Skin0 = PlayerPrefs.GetInt("Skin0");

        save.Skin1 = PlayerPrefs.GetInt("Skin1");

        save.Skin2 = PlayerPrefs.GetInt("Skin2");

        save.Skin3 = PlayerPrefs.GetInt("Skin3");

        save.Skin4 = PlayerPrefs.GetInt("Skin4");

        save.Skin5 = PlayerPrefs.GetInt("Skin5");

        save.Skin6 = PlayerPrefs.GetInt("Skin6");

        save.Skin7 = PlayerPrefs.GetInt("Skin7");

        save.Skin8 = PlayerPrefs.GetInt("Skin8");


        return save;

    }
    public static int LoadLevel()
    {
        return PlayerPrefs.GetInt("Level");
    }
    public static void SaveLevel(int i)
    {

        PlayerPrefs.SetInt("Level", i);
    }
}
