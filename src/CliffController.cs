/*
 * Builds the cliff at a given height, stacking support segments beneath it and placing numbered
 * height marks along its right edge. Awake first sizes the cliff to a third of the screen width
 * and finds the world X of its left and right edges. SetHight must come after that, because it
 * uses those edges and the width scale to place the top, the segments and the marks. Segments and
 * marks are pooled in lists, so later calls reuse existing objects and hide any surplus instead of
 * destroying them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CliffController : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{

    public float hight;

    public GameObject CliffRootPrf;

    public GameObject ruleMarkIconPrf;

    /// <summary>
    /// Pooled support segments, reused in order by CreateBase.
    /// </summary>
    List<GameObject> cliffRoots;
    List<GameObject> ruleMarkList;

    float widthScale = 0f;

    float posX = 0f;
    float rightEdgeX = 0f;

    public float LeftEdgeX {
        get {return posX;}
    }

    public float RightEdgeX
    {
        get { return rightEdgeX; }
    }



    private void Awake()
    {

        cliffRoots = new List<GameObject>();
        ruleMarkList = new List<GameObject>();

        AdjustResolution();

    }

    public void SetHight(float hight)
    {
        gameObject.transform.position = new Vector3(posX, hight, 0); 

        CreateBase(hight);
        AddRuleMark(hight);

    }

    /// <summary>
    /// Each segment sits 14 units below the previous one until the height reaches
    /// Common.CLIFF_LOWEST_HIGHT. For example, a height of 30 and a lowest value of 0 gives
    /// segments at 16, 2 and -12.
    /// </summary>
    void CreateBase(float hight)
    {
        int next = 0;

        while (hight > Common.CLIFF_LOWEST_HIGHT)
        {
            hight = hight - 14;
            // Pooled segments are moved and shown again; new ones are created only when the pool
            // runs out.
            if (next < cliffRoots.Count)
            {
                cliffRoots[next].transform.position = new Vector3(posX, hight, 0);
                cliffRoots[next].GetComponent<SpriteRenderer>().enabled = true;

            }
            else
            {
                GameObject base_root = GameObject.Instantiate(CliffRootPrf);
                base_root.transform.position = new Vector3(posX, hight, 0);
                base_root.transform.localScale = new Vector3(widthScale, 1, 1);
                base_root.transform.SetParent(Manager.Map.map);
                cliffRoots.Add(base_root);
            }

            next++;

        }


        // Surplus segments from an earlier, taller cliff are hidden, not destroyed.
        for (int i = next; i < cliffRoots.Count; ++i)
        {
            cliffRoots[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        
        
    }

    void AdjustResolution()
    {
        SpriteRenderer cliffRnd = gameObject.GetComponent<SpriteRenderer>();
        if (cliffRnd == null)
            return;

        float baseWidth = cliffRnd.sprite.bounds.size.x;
        // The world height of the view is twice the orthographic size, and scaling it by the
        // aspect ratio gives the world width.
        float topEdgeY = Camera.main.orthographicSize * 2.0f;
        float actualWidth = topEdgeY / Screen.height * Screen.width;
        // Dividing by three sprite widths makes the cliff one third of the screen wide.
        widthScale = actualWidth / (baseWidth * 3);
        gameObject.transform.localScale = new Vector3(widthScale, 1, 1);



        Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        // The screen point one third of the way across gives the cliff's right edge.
        Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 3f, 0, 0));
        posX = pos1.x - 0.3f; //小怪人站在边缘稍微偏左,这里需要一个偏移
        rightEdgeX = pos2.x - 0.3f;


    }


    public void OnPointerDown(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(false);
    }



    void AddRuleMark(float hight)
    {
        Sprite[] iconSpArr = Resources.LoadAll<Sprite>("Sprites/GameObject/MarkText");
        // Each full 10 units above 1 adds one mark. A height of 35 gives (int)(34 / 10) = 3 marks,
        // at Y 10, 20 and 30.
        int count = (int)((hight - 1) / 10);

        for (int i = 0; i < count; ++i)
        {
            GameObject ruleMark;

            // Reused marks keep the position and icon they were given when first created.
            if (i < ruleMarkList.Count)
            {
                ruleMark = ruleMarkList[i];
                ruleMark.GetComponent<RuleMarkController>().SetActive(true);
            }
            else
            {
                ruleMark = GameObject.Instantiate(ruleMarkIconPrf);
                ruleMark.transform.position = new Vector3(rightEdgeX - 0.6f, (i + 1) * 10, 0);
                ruleMark.transform.SetParent(Manager.Map.map);

                // Mark i shows the i-th sprite loaded from the MarkText folder.
                ruleMark.GetComponent<RuleMarkController>().SetIcon(iconSpArr[i]);
                ruleMarkList.Add(ruleMark);
            }
           
        }


        // Marks above the new height are hidden.
        for (int i = count; i < ruleMarkList.Count; ++i)
        {
            ruleMarkList[i].GetComponent<RuleMarkController>().SetActive(false);
        }
    }


    

    




}
