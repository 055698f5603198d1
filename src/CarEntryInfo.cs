/*
 * Holds the data one car row needs: the icon name, id, InfoCar, which view to show, and an array
 * of UnlockInfo slots. Each UnlockInfo carries the challenge progress, money and price, and count
 * fields that the view methods read by index.
 */
using System.Collections.Generic;

public class UnlockInfo
{
    public Challenge challengeKind;

    public string iconUnlockOptionName;

    public float challengePogress;
    public float challengeTarget;
    public bool completed;

    public int carPrice;
    public int playerMoney;

    public int collectablesGot;
    public int collectablesTotal;

    public int challengesCompleted;
    public int challengesTotal;
}

public class CarEntryInfo
{
    public string carIconName;
	
    public int carID;

    public InfoCar infoCar;

    public CarEntryView entryView;

    public UnlockInfo[] unlockInfo;
	
    /// <summary>
    /// Defaults to one slot; the two-challenge and pack-and-challenge views read index 1 and so
    /// need 2. Each slot is filled with zeros, Challenge.None and an empty icon name, so no view
    /// method meets a null element.
    /// </summary>
    public CarEntryInfo(int UnlockInfoArrayTam = 1)
    {
        infoCar = new InfoCar();
        
        unlockInfo = new UnlockInfo[UnlockInfoArrayTam];

        for (int i = 0; i < UnlockInfoArrayTam; i++)
        {
            unlockInfo[i] = new UnlockInfo();
            unlockInfo[i].carPrice = 0;
            unlockInfo[i].challengeKind = Challenge.None;
            unlockInfo[i].challengePogress = 0;
            unlockInfo[i].challengesCompleted = 0;
            unlockInfo[i].challengesTotal = 0;
            unlockInfo[i].challengeTarget = 0;
            unlockInfo[i].collectablesGot = 0;
            unlockInfo[i].collectablesTotal = 0;
            unlockInfo[i].completed = false;
            unlockInfo[i].iconUnlockOptionName = string.Empty;
            unlockInfo[i].playerMoney = 0;
        }

    }

}
