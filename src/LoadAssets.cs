/*
 * Builds a "more games" strip from a remote XML list. Start widens the panel, downloads the XML
 * and stores the featured game and each Android game's icon and store links in parallel arrays and
 * PlayerPrefs. It then spawns one button per game and starts one icon download coroutine per
 * index. URL, OpenURL, Tex and IconImages share indexes: button i+1 fills IconImages[i],
 * GetGamesLinks(i) sets its sprite, and clicking it opens OpenURL[i].
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoadAssets : MonoBehaviour {
	public string[] URL;
    public string FeatureURL;
    public string[] OpenURL;
    public string FeatureOpenURL;
    public Image Feature;
    public Image[] IconImages;
    public Texture2D FeatureTex;
    public Texture2D[] Tex;
    public RectTransform Panel; 
    public RectTransform Cell;  
    public GameObject ItemPrefeb;
    /// <summary>
    /// counter numbers spawned buttons from 1; counter2 is the next free slot in URL and OpenURL.
    /// </summary>
    int counter;
    int counter2;
    public int columnCount = 1;


    IEnumerator Start()
    {

        // Runs before the download, so the width comes from whatever URL holds at that moment, not
        // from the game count read below.
        ChangetoFit();
        string url = "https://moregames.example/MoreGames.xml";
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("Loaded following XML " + www.text);
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities referenced by
            // the downloaded XML.
            doc.XmlResolver = null;
            doc.LoadXml(www.text);

            int gameCount = doc.SelectNodes("MoreGames/Android/Game").Count;
           
            // All four arrays get the same length so that one index addresses the same game in
            // each.
            URL = new string[gameCount];
            Tex = new Texture2D[gameCount];
            IconImages= new Image[gameCount];
            OpenURL = new string[gameCount];
            ProcessIDS(doc.SelectNodes("MoreGames/FeaturedGame_Android"));
            ProcessGames(doc.SelectNodes("MoreGames/Android/Game"));


            StartCoroutine("GetFeature", 0);

            // Every button is created, filling IconImages, before any icon coroutine starts and
            // writes a sprite into those slots.
            for (int i = 0; i < gameCount; i++)
            {
                InstantiateItem();
            }
            for (int i = 0; i < gameCount; i++)
            {
                 StartCoroutine("GetGamesLinks", i);
            }

           
           
          
        }
        else
        {

            Debug.Log("ERROR: " + www.error);

         

        }
    }

    void ProcessIDS(XmlNodeList nodes)
    {

        foreach (XmlNode node in nodes)
        {
            Debug.Log("AdmobBannerID = " + node.SelectSingleNode("PlayStoreLink").InnerText);
            // The featured game's links use unsuffixed keys; with several featured nodes the last
            // one wins in both the keys and the fields.
            PlayerPrefs.SetString("PlayStoreLink", node.SelectSingleNode("PlayStoreLink").InnerText);
            PlayerPrefs.SetString("IconLink", node.SelectSingleNode("IconLink").InnerText);

            FeatureURL = node.SelectSingleNode("IconLink").InnerText;
            FeatureOpenURL = PlayerPrefs.GetString("PlayStoreLink");



        }

    }   
    void ProcessGames(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            // Keys carry the slot index, so the first game is stored under IconLink0 and
            // PlayStoreLink0.
            PlayerPrefs.SetString("PlayStoreLink" + counter2, node.SelectSingleNode("PlayStoreLink").InnerText);

            PlayerPrefs.SetString("IconLink" + counter2, node.SelectSingleNode("IconLink").InnerText);
            if (counter < URL.Length)
            {
                URL[counter2] = node.SelectSingleNode("IconLink").InnerText;
                OpenURL[counter2] = node.SelectSingleNode("PlayStoreLink").InnerText;
                counter2++;
            }
            
        }

    }
    // Update is called once per frame
    void Update()
    {
      
   }

    public void ChangetoFit()
    {
       

        Debug.Log(Panel.rect);
        // Each side moves out 40 units per entry: with 5 entries the panel grows 200 units to the
        // left and 200 to the right.
        Panel.offsetMin = new Vector2(Panel.offsetMin.x - 40*URL.Length, Panel.offsetMin.y);
        Panel.offsetMax = new Vector2(Panel.offsetMax.x + 40*URL.Length, Panel.offsetMax.y);

    }

    IEnumerator GetGamesLinks(int Index)
    {
        
        string url = URL[Index];
        // The 1×1 texture is a placeholder; LoadImageIntoTexture replaces its contents and size
        // with the downloaded image.
        Texture2D downloadedTexture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(downloadedTexture);
        Tex[Index] = downloadedTexture;
        // Takes the bottom-left 300×300 region, or the whole image where it is smaller (as a
        // failed download's placeholder is).
        IconImages[Index].sprite = Sprite.Create(Tex[Index], new Rect(0, 0, Mathf.Min(300, Tex[Index].width), Mathf.Min(300, Tex[Index].height)), new Vector2(0, 0));
        Debug.Log("Counter =" + Index);

    }

    IEnumerator GetFeature(int counter)
    {

        string url = FeatureURL;
        Texture2D downloadedTexture2 = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(downloadedTexture2);
        FeatureTex = downloadedTexture2;
        Feature.sprite = Sprite.Create(FeatureTex, new Rect(0, 0, Mathf.Min(300, FeatureTex.width), Mathf.Min(300, FeatureTex.height)), new Vector2(0, 0));

    }
    
    public void InstantiateItem()
    {
        // counter is 1-based and also becomes the object's name, which OnClicked turns back into
        // an index.
        counter += 1;
        GameObject newItem = Instantiate(ItemPrefeb);
        newItem.name = counter.ToString();
        newItem.SetActive(true);
        newItem.transform.SetParent(Panel.transform, false);
        newItem.GetComponent<Button>().onClick.AddListener(() => { OnClicked(newItem.name); });


        RectTransform rt = newItem.GetComponent<RectTransform>();
        // Buttons fan out from the prefab position because counter / 2 is integer division:
        // counter 1 stays put, 2 goes 200 right, 3 goes 200 left, 4 goes 400 right, 5 goes 400
        // left.
        if (counter % 2 == 0)
        {
            rt.localPosition = new Vector3(rt.localPosition.x + (200 * (counter / 2)), rt.localPosition.y , 0);
        }
        else
        {
            rt.localPosition = new Vector3(rt.localPosition.x - (200 * (counter / 2)), rt.localPosition.y, 0);
        }
     
        IconImages[counter - 1] = newItem.GetComponent<Image>();
    }

    public void OnFeatureClick()
    {
        
        Application.OpenURL(FeatureOpenURL);
    }
    void OnClicked(string button)
    {
        print(button);
        // A button named "3" opens OpenURL[2], matching the 1-based numbering from
        // InstantiateItem.
        int number = int.Parse(button);

        Application.OpenURL(OpenURL[number -1]);

    }

}
