/*
 * Supplies random politician data from two arrays filled in the inspector. A roll picks the bad
 * list with 7 in 10 odds and the good list with 3 in 10, then one entry is drawn evenly from that
 * list.
 */
using UnityEngine;


[System.Serializable]
public struct PoliticsData
{
    public string Name;
    public int Value;
    public Sprite FaceImage;
    public Sprite BodyImage;
    public bool IsGoodPolitics;
    
}
public class KindOfPoliticians : MonoBehaviour {
    public PoliticsData[] BadPoliticsDataArray;
    public PoliticsData[] GoodPoliticsDataArray;
    public KindOfPoliticians() { }

    public void Awake()
    {
       
    }

    public PoliticsData GetRandomBadGoodPolitics()
    {
        int random ;
        bool decision = false;

        // Integer Random.Range excludes its maximum, giving 0–9: 0–6 selects bad and 7–9 selects
        // good.
        random = Random.Range(0, 10);
        if (random >= 0 && random <=6)
        {
            decision = false; //bad
        }
        else
        {
            decision = true; //good
        }

        PoliticsData pd = new PoliticsData();
        int randomPoliticData = 0;
        if (decision)
        {
             // If the chosen array is empty, Range returns 0 and the indexing throws.
             randomPoliticData = Random.Range(0, GoodPoliticsDataArray.Length);
             pd = GoodPoliticsDataArray[randomPoliticData];
             // pd is a struct copy, so forcing the flag to match its list leaves the array entry
             // unchanged.
             pd.IsGoodPolitics = true;

        }
        else
        {
             randomPoliticData = Random.Range(0, BadPoliticsDataArray.Length);
            pd = BadPoliticsDataArray[randomPoliticData];
            pd.IsGoodPolitics = false;
        }
        return pd;
    }
}
