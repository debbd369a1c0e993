/*
 * Drives the top score bar. When isNewLV is set, the level's target from normScoreArray gives
 * three thresholds at 40%, 70% and 100%. Every frame it shows the live score and sets the star
 * sprites from those thresholds. It also sets GameData.currentLvStar, which PassPanelCol reads
 * when the level is won, and it fills the progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

 

public class TopLineCol : MonoBehaviour {

    public static bool isNewLV;
      
    public Image progressLine;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public Text txtCurrentScore;
    public Text txtScore1;
    public Text txtScore2;
    public Text txtScore3;
    /// <summary>
    /// This stays 0 until the first UpdateTopScore. Until then, any score of 0 or more falls
    /// through to 3 stars.
    /// </summary>
    int currentLvMaxScore;

    float min = 0.4f, max=0.7f;
    void Start () {
       

    }
	
	void Update () {
        if (isNewLV)
        {
            UpdateTopScore();
            isNewLV = false;
        }
        StarImgCol();
    }


    void UpdateTopScore()
    {
        //不严谨，没有判断关卡数与数组长度
        txtScore1.text = GameData.normScoreArray[GameData.currentBigLv - 1]  * min + "";
        txtScore2.text = GameData.normScoreArray[GameData.currentBigLv - 1]  * max + "";
        txtScore3.text = GameData.normScoreArray[GameData.currentBigLv - 1] + "";
        currentLvMaxScore = GameData.normScoreArray[GameData.currentBigLv - 1];
    }
    void StarImgCol()
    {

        txtCurrentScore.text = GameData.currentLvScore + "";
        // Example with a target of 1000: scores below 400 give 0 stars, 400 to 699 give 1, 700 to
        // 999 give 2, and 1000 or more give 3.
        if (GameData.currentLvScore < currentLvMaxScore * min)
        {
           
            star1.GetComponent<Image>().overrideSprite = GetStarImg("starBlack");
            star2.GetComponent<Image>().overrideSprite = GetStarImg("starBlack"); 
            star3.GetComponent<Image>().overrideSprite = GetStarImg("starBlack");
            GameData.currentLvStar = 0;

        }else if(GameData.currentLvScore < currentLvMaxScore * max)
        {
          
            star1.GetComponent<Image>().overrideSprite = GetStarImg("starLiang"); 
            star2.GetComponent<Image>().overrideSprite = GetStarImg("starBlack"); 
            star3.GetComponent<Image>().overrideSprite = GetStarImg("starBlack");
            GameData.currentLvStar = 1;

        }
        else if (GameData.currentLvScore < currentLvMaxScore )
        {
            
            star1.GetComponent<Image>().overrideSprite = GetStarImg("starLiang"); 
            star2.GetComponent<Image>().overrideSprite = GetStarImg("starLiang"); 
            star3.GetComponent<Image>().overrideSprite = GetStarImg("starBlack");
            GameData.currentLvStar = 2;

        }
        else 
        {
            star1.GetComponent<Image>().overrideSprite = GetStarImg("starLiang"); 
            star2.GetComponent<Image>().overrideSprite = GetStarImg("starLiang"); 
            star3.GetComponent<Image>().overrideSprite = GetStarImg("starLiang");
            GameData.currentLvStar = 3;
        }


        // The bar stays empty up to 40% and then fills linearly over the remaining 60%. With a
        // target of 1000, a score of 700 gives (700 - 400) / 600 = 0.5.
        if (GameData.currentLvScore <= currentLvMaxScore * min)
        {
            progressLine.fillAmount = 0;
        }
        else if(GameData.currentLvScore <= currentLvMaxScore)
        {
            print(currentLvMaxScore * min);
            print(currentLvMaxScore * (1-min));
            progressLine.fillAmount = (GameData.currentLvScore - currentLvMaxScore * min) / (currentLvMaxScore * ( 1-min));

        }
        else
        {
            progressLine.fillAmount = 1;
        }
        
    }
    /// <summary>
    /// Loads the sprite from Resources on every call, which happens three times per frame from
    /// StarImgCol.
    /// </summary>
    Sprite GetStarImg(string name)
    {
        return Resources.Load("Prefabs/UI/UIIcon/"+name, typeof(Sprite)) as Sprite;
    }
}
