/*
 * Tracks a player's record on one level: the best star count and best money, plus the money and
 * stars of the run in progress.
 */
using UnityEngine;

public class CUserLeveItemData  {
    public int levelid;
    public int star = 3;
    public int nMaxMoney = 1;
    public int nCurMoney = 0;
    public int nCurStar = 0;
    public int nZYStatus = 0;
    public int nZYStatus6 = 0;
    public CUserLeveItemData(int nLevelid) {
        levelid = nLevelid;
        // These assignments override the field initializers, so a new record starts with zero
        // stars and zero best money.
        star = 0;
        nMaxMoney = 0;
        nCurMoney = 0;
        nCurStar = 0;
    }
    public int ZYStatus
    {
        get { return nZYStatus; }
        set { nZYStatus = value; }
    }                
    /// <summary>
    /// Adds the money and rates the running total against nLevelMaxMoney; with a maximum of 200 and
    /// 160 collected, the ratio of 0.8 gives 2 stars. Below 0.5, the star count is left unchanged.
    /// </summary>
    public float Update(int nMoney,int nLevelMaxMoney) {
        nCurMoney += nMoney;
        float ratio = nCurMoney * 1.0f / nLevelMaxMoney*1.0f;
        if(ratio >= 0.5f && ratio < 0.75f) {
            nCurStar = 1;
        }
        else if(ratio >= 0.75f && ratio < 1.0f) {
            nCurStar = 2;
        }
        else if(ratio >= 1.0f) {
            nCurStar = 3;
        }
        return ratio;
    }

    public void StartGame() {
        nCurMoney = 0;
        nCurStar = 0;
    }
    public void GameOver(bool win = true) {
        // Only a win keeps the run's money and stars as new bests, and a loss clears the run.
        if(win) {
            if(nCurMoney > nMaxMoney) {
                nMaxMoney = nCurMoney;
            }
            if(nCurStar > star) {
                star = nCurStar;
            }
        }
        else {
            nCurMoney = 0;
            nCurStar = 0;
        }
    }
    public void OpenLock() {
        // Sets the stars to 1 even when a higher count was stored.
        star = 1;
        Global.g_UserData.WinLevel(levelid);
    }
}
