/*
 * Runs the character shop. Awake loads the saved record and copies out the selected index, the
 * money and nine ownership flags. It then hands the selected character to gameManagerrs,
 * highlights that slot and marks owned slots as sold. Each SkinN button either buys an unowned
 * skin, when Money covers the price read from its label, or selects an owned one, and both paths
 * save and reload the record.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class Shop:MonoBehaviour
{
    public Color greenColor;
    public Color whiteColor;
    public Color grayColor;

    public GameManagerrs gameManagerrs;
    public static Shop inst;

    public GameObject[] Charaters;
    public Image[] Backimages, Dollarimages;
    public int Money;

    [HideInInspector]
    public int Charaterint;

    /// <summary>
    /// Ownership flags, where 1 means owned. An index here matches the same index in Charaters,
    /// Backimages, Dollarimages, bannerimages and requiredDollarTexts.
    /// </summary>
    public int[] Skin=new int[9];
    public RawImage[] bannerimages;
    public TextMeshProUGUI[] requiredDollarTexts;
    public TextMeshProUGUI DollarText;

    public SavePersis savePersis{get;private set;}

    public void Awake()
    {
        savePersis=Saved.LoadData();

        Charaterint=savePersis.Char;

        Money=savePersis.Money;
        
        Skin[0]=savePersis.Skin0;
        Skin[1]=savePersis.Skin1;
        Skin[2]=savePersis.Skin2;
        Skin[3]=savePersis.Skin3;
        Skin[4]=savePersis.Skin4;
        Skin[5]=savePersis.Skin5;
        Skin[6]=savePersis.Skin6;
        Skin[7]=savePersis.Skin7;
        Skin[8]=savePersis.Skin8;

        // The saved index is used without a check, so it must fit every slot array.
        gameManagerrs.ThisPlayer(Charaters[Charaterint]);
        ColorChange(Charaterint);
        CheckSkin();
        inst=this;
    }

    /// <summary>
    /// Slot 0 has no price check and is always selected directly.
    /// </summary>
    public void Skin0()
    {
        Opt(0);
    }
    /// <summary>
    /// Skin1 to Skin8 share this pattern. Buy reloads savePersis, so if the reloaded flag reads 1,
    /// the second check also runs Opt in the same call.
    /// </summary>
    public void Skin1()
    {
        if(savePersis.Skin1==0)
        {
            // For example, a label of "250" with Money 300 buys and leaves 50, while Money 200
            // does nothing.
            if (Money>=int.Parse(requiredDollarTexts[1].text))
            {
                Buy(1);
            }
        }
        if (savePersis.Skin1==1)
        {
            Opt(1);
        }
    }
    public void Skin2()
    {
        if(savePersis.Skin2==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[2].text))
            {
                Buy(2);
            }
        }
        if (savePersis.Skin2==1)
        {
            Opt(2);
        }
    }
    public void Skin3()
    {
        if(savePersis.Skin3==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[3].text))
            {
                Buy(3);
            }
        }
        if (savePersis.Skin3==1)
        {
            Opt(3);
        }
    }
    public void Skin4()
    {
        if(savePersis.Skin4==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[4].text))
            {
                Buy(4);
            }
        }
        if (savePersis.Skin4==1)
        {
            Opt(4);
        }
    }
    public void Skin5()
    {
        if(savePersis.Skin5==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[5].text))
            {
                Buy(5);
            }
        }
        if (savePersis.Skin5==1)
        {
            Opt(5);
        }
    }
    public void Skin6()
    {
        if(savePersis.Skin6==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[6].text))
            {
                Buy(6);
            }
        }
        if (savePersis.Skin6==1)
        {
            Opt(6);
        }
    }
    public void Skin7()
    {
        if(savePersis.Skin7==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[7].text))
            {
                Buy(7);
            }
        }
        if (savePersis.Skin7==1)
        {
            Opt(7);
        }
    }
    public void Skin8()
    {
        if(savePersis.Skin8==0)
        {
            if (Money>=int.Parse(requiredDollarTexts[8].text))
            {
                Buy(8);
            }
        }
        if (savePersis.Skin8==1)
        {
            Opt(8);
        }
    }
    /// <summary>
    /// Every slot is whitened first so that only the chosen slot stays green.
    /// </summary>
    void ColorChange(int number) // her defasinda buraya gelip rengini degistir beyazlat yesile boyat
    {
        for (int i = 0; i < Backimages.Length; i++)
        {
            Backimages[i].color=whiteColor;
        }
        Backimages[number].color=greenColor;
    }
    void CheckSkin()
    {
        if(savePersis.Skin0==1)
            Unlock(0);
        if(savePersis.Skin1==1)
            Unlock(1);
        if(savePersis.Skin2==1)
            Unlock(2);
        if(savePersis.Skin3==1)
            Unlock(3);
        if(savePersis.Skin4==1)
            Unlock(4);
        if(savePersis.Skin5==1)
            Unlock(5);
        if(savePersis.Skin6==1)
            Unlock(6);
        if(savePersis.Skin7==1)
            Unlock(7);
        if(savePersis.Skin8==1)
            Unlock(8);
        
    }
    /// <summary>
    /// Destroy removes the dollar Image component.
    /// </summary>
    void Unlock(int i)
    {
        requiredDollarTexts[i].text="Sold";
        Destroy(Dollarimages[i]);
        bannerimages[i].color=grayColor;
    }
    private void Update()
    {
        DollarText.text=Money.ToString(); // total money text
    }

    void Buy(int i)
    {
        Charaterint=i;
        gameManagerrs.ThisPlayer(Charaters[Charaterint]);
        ColorChange(Charaterint);
        Money=Money-int.Parse(requiredDollarTexts[Charaterint].text);
        Skin[Charaterint]=1;
        Unlock(Charaterint);
        // Reloading keeps the savePersis flags, which the SkinN checks read, in step with what was
        // just saved.
        Saved.SaveData(this);
        savePersis=Saved.LoadData();
    }
    void Opt(int i)
    {
        Charaterint=i;
        gameManagerrs.ThisPlayer(Charaters[Charaterint]);
        ColorChange(Charaterint);
        Saved.SaveData(this);
        savePersis=Saved.LoadData();
    }
    /// <summary>
    /// Only saves; savePersis is not reloaded here.
    /// </summary>
    public void IncreaseMoney(int money)
    {
        Money+=money;
        Saved.SaveData(this);
    }
}
