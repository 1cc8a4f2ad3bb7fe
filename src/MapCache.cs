/*
 * Holds one instantiated map prefab and the components taken from it, and replaces that instance
 * with a newly loaded copy on request. Initialize runs LoadMapConfig with a blocking load, and
 * UpdateMap awaits it as an asynchronous load. Both ask MapManager.Share for the resource path and
 * name, destroy any earlier instance, and hand the prefab to LoadMapSolution. LoadMapSolution
 * instantiates it, caches its transform, MapScript and MapSection, and raises OnChangeMapPosition.
 * A hidden instance is later shown by UpdateNextMap, which also runs the section setup that a
 * shown load does at once.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MapCache : MonoBehaviour
{
	public GameObject prefab{get;set;}
    public GameObject m_gameObject { get; set; }
    public Transform m_transform { get; set; }
	public MapScript m_mapScript{get;set;}
    public MapSection mapSection { get; set; }
    /// <summary>
    /// Raised after every successful instantiation, shown or hidden; when null the call is skipped.
    /// </summary>
    public Action OnChangeMapPosition; 
	
	public void Initialize(bool isShow = false)
	{
        // With isAsync false no yield is reached, so the whole load and instantiation finish
        // before StartCoroutine returns.
        StartCoroutine(LoadMapConfig(isShow, false)); 
    }


    /// <summary>
    /// The last loaded prefab asset, not an instance; every load path writes it before passing it
    /// to LoadMapSolution.
    /// </summary>
    private GameObject barrierRequest;

    /// <summary>
    /// Only the asynchronous paths set this; its asset is read once the yield on it completes.
    /// </summary>
    private ResourceRequest resourceRequest;


    IEnumerator LoadMapConfig(bool isShow, bool isAsync)
    {
        string mapSoluationName = MapManager.Share.GetMapSolutionName();
        string mapSoluationPath = MapManager.Share.GetMapSolutionPath();
        
        if (!isAsync)
        {
            this.barrierRequest = Resources.Load<GameObject>(mapSoluationPath + mapSoluationName);
        }
        else
        {
            this.resourceRequest = Resources.LoadAsync<GameObject>(mapSoluationPath + mapSoluationName);
            yield return this.resourceRequest;
            
            this.barrierRequest = this.resourceRequest.asset as GameObject;
        }
       
        // The old instance goes only after the new prefab is fetched, so a failed load still
        // removes it. The field is nulled before Destroy, which Unity defers to the end of the
        // frame.
        if (m_gameObject != null)
        {
            GameObject mapGameObject = m_gameObject;
            this.m_gameObject = null;
            Destroy(mapGameObject);
        }

        LoadMapSolution(this.barrierRequest, isShow, mapSoluationName);

        // Asynchronous callers wait one more frame before the coroutine ends.
        if (isAsync)
        {
            yield return null;
        }
    }
	/// <summary>
	/// Same steps as the async branch of LoadMapConfig, but with a fixed resource path and name
	/// instead of the ones MapManager supplies.
	/// </summary>
	public IEnumerator LoadMapConfigAsync(bool isShow)
    {
        string mapSoluationName = "MapBonus_Test";

        string mapSoluationPath = "Prefabs/Maps/";
        this.resourceRequest = Resources.LoadAsync<GameObject>(mapSoluationPath + mapSoluationName);
        yield return this.resourceRequest;
        this.barrierRequest = this.resourceRequest.asset as GameObject;
        if (m_gameObject != null)
        {
            GameObject mapGameObject = m_gameObject;
            this.m_gameObject = null;
            Destroy(mapGameObject);
        }
        LoadMapSolution(this.barrierRequest, isShow, mapSoluationName);
        yield return null;
    }
    void LoadMapConfigSync(bool isShow)
    {
        string mapSoluationName = MapManager.Share.GetMapSolutionName();
        string mapSoluationPath = MapManager.Share.GetMapSolutionPath();

        this.barrierRequest = Resources.Load<GameObject>(mapSoluationPath + mapSoluationName);

        if (m_gameObject != null)
        {
            GameObject mapGameObject = m_gameObject;
            this.m_gameObject = null;
            Destroy(mapGameObject);
        }

        LoadMapSolution(this.barrierRequest, isShow, mapSoluationName);
    }

    /// <summary>
    /// A missing prefab only logs an error: m_gameObject stays null while m_transform, m_mapScript
    /// and mapSection keep their earlier values.
    /// </summary>
    void LoadMapSolution(GameObject request, bool isShow, string mapSolutionName)
    {
        if (request)
        {
            //指定地图名字
            m_gameObject = Instantiate(request) as GameObject;
            if (m_gameObject != null)
            {
                m_gameObject.SetActive(isShow);
                m_transform = m_gameObject.transform;
                m_mapScript = m_gameObject.GetComponent<MapScript>();
                mapSection = m_gameObject.GetComponent<MapSection>();
                // Hidden instances skip MapSection.Init; UpdateNextMap runs it once the map is
                // activated.
                if (isShow)
                {
                    //加载地图段
                    mapSection.Init();
                }
                if (OnChangeMapPosition != null)
                {
                    OnChangeMapPosition();
                }
            }
            else
            {
                Debug.LogError("初始化失败，亲，地图没有找到: " + mapSolutionName);
            }
        }
        else
        {
            Debug.LogError("亲，地图没有找到: " + mapSolutionName);
        }
    }

    /// <summary>
    /// Awaits a full asynchronous reload that is created hidden, so the caller resumes only after
    /// the new instance exists.
    /// </summary>
    public IEnumerator UpdateMap()
    {
		yield return StartCoroutine(LoadMapConfig(false, true));
			

    }
    /// <summary>
    /// Needs a prior successful load, because m_gameObject and mapSection are used without checks.
    /// </summary>
    public void UpdateNextMap()
    {
        m_gameObject.SetActive(true);
        mapSection.Init(); //加载地图段
    }
}
