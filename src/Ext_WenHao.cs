/*
 * Plays a reveal animation on grids. WenHaoEffect registers a grid, and UpdateEffect, given the
 * frame time, steps each registered grid through the pairs in typelist every 0.05 seconds.
 * EffectComplete then sets each grid's final object type and colour. The final choice comes from
 * randObject and randColor, which every WenHaoEffect call overwrites, so all grids still cycling
 * finish with the latest roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ext_WenHao : HBase
{
    List<HGrid> gList = new List<HGrid>();
    List<int> gListIndex = new List<int>();
    /// <summary>
    /// Read two entries at a time, as object type then colour, so the 16 values give 8 steps; index
    /// 16 ends the cycle.
    /// </summary>
    int[] typelist = new int[] { 2, 4, 2, 3, 2, 2, 2, 1, 3, 4, 3, 3, 3, 2, 3, 1 };
    bool IsPlayEffect = false;

    int randObject;
    int randColor;

    float dtSpace = 0;


    public Ext_WenHao(HLHexagonMap map)
        : base(map)
    {

    }

    public void WenHaoEffect(HGrid hgrid)
    {

        IsPlayEffect = true;
        // The int Range excludes its maximum: randObject is 0 or 1, and randColor runs from 1 to
        // maxColor.
        randObject = Random.Range(0, 2);
        //2种精灵随机出现
        randColor = Random.Range(1, (int)_HexagonMap.maxColor + 1);
        gList.Add(hgrid);
        gListIndex.Add(0);
    }

    public void UpdateEffect(float dt)
    {
        if (IsPlayEffect == false)
        {
            return;
        }
        dtSpace += dt;
        if (dtSpace >= 0.05f)
        {
            // Reset to zero rather than reduced, so any time beyond 0.05 seconds is dropped.
            dtSpace = 0;
            if (gListIndex.Count <= 0)
            {
                IsPlayEffect = false;
                return;
            }
            for (int i = 0; i < gListIndex.Count; i++)
            {
                if (gListIndex[i] >= typelist.Length)
                {
                    EffectComplete(gList[i]);
                    gList.RemoveAt(i);
                    gListIndex.RemoveAt(i);
                    // Steps back so the element that shifted into slot i is not skipped.
                    i--;
                }
                else
                {
                    int objectType = typelist[gListIndex[i]++];
                    int colorType = typelist[gListIndex[i]++];

                    gList[i].oObjectType = (OObjectType)objectType;
                    gList[i].oColorType = (OColorType)colorType;
                    gList[i].UpdateForData();
                }
            }
        }
    }

    public void EffectComplete(HGrid hgrid)
    {
        if (randObject == 0)
        {
            hgrid.oObjectType = OObjectType.OTypeLaoTou;
        }
        else
        {
            hgrid.oObjectType = OObjectType.OTypeZhiBi;
        }
        hgrid.oColorType = (OColorType)randColor;
        hgrid.UpdateForData();
        hgrid.mClearStaus = 0;
        Debug.Log("111");
    }

}
