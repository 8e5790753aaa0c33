using System;
using System.IO;
using UnityEngine;

public class mgr_Config_BalloonPop : MonoBehaviour
{
    public static mgr_Config_BalloonPop s_Instance;

    public TextAsset modeXMLHeader;
    private BalloonPopHeader mode;
    private StringReader modeXMLReader;
    private SerializableWave[] waveObjects;

    public Wave[] waves;

    private int[] modeConfiguration;
    private string masterConfiguration = string.Empty;
    
    public string MasterConfiguration 
    { 
        get { return masterConfiguration; }
        private set { masterConfiguration = value; }
    }

    //MODE CONFIG PREFABS
    public GameObject appleBalloonPrefab;
    public GameObject bananaBalloonPrefab;
    public GameObject cantaloupeBalloonPrefab;
    public GameObject pineappleBalloonPrefab;
    public GameObject strawberryBalloonPrefab;
    public GameObject tomatoBalloonPrefab;
    public GameObject holidayBalloonPrefab;
    public GameObject figglecornBalloonPrefab;

    public event EventHandler<BalloonPopConfigEventArgs> MODE_CONFIGURATION_COMPLETE;

    //helper function for MODE_CONFIGURATION_COMPLETE event dispatch
    protected virtual void OnModeConfigurationComplete(BalloonPopConfigEventArgs e)
    {
        // Raised with no subscribers, the event is skipped instead of throwing.
        if (MODE_CONFIGURATION_COMPLETE != null)
            MODE_CONFIGURATION_COMPLETE(this, e);
    }

    void Awake()
    {
        // The most recently awoken instance becomes the shared one, and it is set here before any
        // Start runs.
        s_Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        // Setup runs in Start, after every Awake, so listeners can subscribe to
        // MODE_CONFIGURATION_COMPLETE in their own Awake and still receive it.
        Init();        
	}

    /// <summary>
    /// The order matters: header and layout choice, then wave loading, then spawning, then the
    /// completion event, since each step reads what the previous one filled.
    /// </summary>
    private void Init()
    {
        //generate XML data for wave and balloon config
        GenerateModeConfigData();

        //deserialize XML data to SerializableWave game objects
        DeserializeModeData();

        //process SerializableWave game objects, BalloonProperties objects and instantiate in-game objects
        CreateModeGameObjects();

        //set mode stage objects in-game variables 
        SetModeGameObjectsRuntimeData();

        //dispatch game objects setup complete event
        DispatchModeConfigComplete();
    }
       
    /// <summary>
    /// Parses XML header and generates random mode configuration
    /// </summary>
    private void GenerateModeConfigData()
    {
        modeXMLReader = new StringReader(modeXMLHeader.text);
        mode = new BalloonPopHeader();
        mode = mode.Load(modeXMLReader);
        modeXMLReader.Close();
        
        waveObjects = new SerializableWave[mode.waveCount];
        modeConfiguration = new int[mode.waveCount];

        for (int i = 0; i < mode.waveCount; i++)
        {
            // Random.Range with ints excludes the upper bound, so adding 1 picks a layout from 1
            // to configFilesPerWave[i] inclusive. With 3 files per wave the result is 1, 2 or 3.
            modeConfiguration[i] = UnityEngine.Random.Range(1, mode.configFilesPerWave[i]+1);

            //trim config number and append to master config list
            if(i == mode.waveCount - 1)
                MasterConfiguration += (i + 1) + "_" + modeConfiguration[i];
            else
                MasterConfiguration += (i + 1) + "_" + modeConfiguration[i] + "|";
        }
    }
    
    /// <summary>
    /// Deserializes all mode config data
    /// </summary>
    private void DeserializeModeData()
    {
        for (int i = 0; i < mode.waveCount; i++)
        {
            DeserializeWaveData(i);
        }

        //unload assets to free memory
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// debug logs all balloon properties for all waves using result data
    /// </summary>
    private void DebugLogModeData()
    {
        for (int i = 0; i < waveObjects.Length; i++)
        {
            for (int j = 0; j < waveObjects[i].Balloons.Length; j++)
            {
                Debug.Log("WAVE " + (i+1) + " | Balloon " + (j+1) + ": " + waveObjects[i].Balloons[j].Print());
            }
        }
        Debug.Log("DebugLogModeData completed");
    }

    /// <summary>
    /// Creates all Mode game object objects as well as individual Balloon game objects
    /// </summary>
    private void CreateModeGameObjects()
    {
        string waveName    = string.Empty;
        string balloonName = string.Empty;
        
        SerializableBalloon   tempBalloon;
        GameObject  go              = null;
        Mode_BalloonPop_Balloon balloondata         = null;

        // One Wave per header wave, indexed the same as waveObjects, so waves[i] holds the spawned
        // balloons of waveObjects[i].
        waves = new Wave[mode.waveCount];

        //starting balloon y-position offset
        int balloonYPos = 0;
        //iterate each wave
        for (int i = 0; i < waveObjects.Length; i++)
        {
            waves[i] = new Wave();
            waves[i].balloons = new GameObject[waveObjects[i].Balloons.Length];

            waveName = "wave" + (i+1);

            //iterate each balloon in wave
            for (int j = 0; j < waveObjects[i].Balloons.Length; j++)
            {
                //jump to next private BalloonProperties balloon object on the wave
                tempBalloon = waveObjects[i].Balloons[j];
                balloonName = "balloon" + (j+1);
                // Each balloon sits 4 units below the previous one. The offset is added to the
                // prefab's own position, not set outright.
                balloonYPos -= 4;

                //instantiate balloon prefab
                switch (tempBalloon.fruitType)
                {
                    // An unknown fruit type spawns nothing.
                    default:
                        Debug.LogError("Invalid Mode_BalloonPop_Fruit.Type in switch statement. Mode_BalloonPop_Fruit.Type is: " + waveObjects[i].Balloons[j].fruitType);
                        go = null;
                        break;

                    case Mode_BalloonPop_Fruit.Type.Apple:
                        go = Instantiate(appleBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Banana:
                        go = Instantiate(bananaBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Cantaloupe:
                        go = Instantiate(cantaloupeBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Figglecorn:
                         go = Instantiate(figglecornBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Holiday:
                        go = Instantiate(holidayBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Pineapple:
                        go = Instantiate(pineappleBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Strawberry:
                        go = Instantiate(strawberryBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;

                    case Mode_BalloonPop_Fruit.Type.Tomato:
                        go = Instantiate(tomatoBalloonPrefab) as GameObject;
                        go.transform.position += new Vector3(0, balloonYPos);
                        break;
                }

                //sanity check before copying balloon properties to balloon game object data
                if (go != null)
                {
                    //name new game object "wave#_balloon#" for easier debugging
                    //and insert it into an array of balloon game objects
                    go.name = waveName + "_" + balloonName;
                    // The array slot is filled only when a balloon was spawned, so a failed first
                    // spawn leaves that entry null.
                    waves[i].balloons[j] = go;

                    //get Mode_BalloonPop_Balloon component and apply fruit attributes
                    balloondata = go.GetComponent<Mode_BalloonPop_Balloon>();
                    //sanity check for typecast
                    if (balloondata != null)
                    {
                        //grab Mode_BalloonPop_Balloon Properties 
                        balloondata.SetBalloonProperties(tempBalloon.GetBalloonProperties());
                    }
                       
                }
            }

        }
	}

    /// <summary>
    /// Used to set in-game runtime attributes for mode config objects
    /// </summary>
    private void SetModeGameObjectsRuntimeData()
    {
 
	}
      
    /// <summary>
    /// Dispatch MODE_CONFIGURATION_COMPLETE event
    /// </summary>
    private void DispatchModeConfigComplete()
    {
        OnModeConfigurationComplete(new BalloonPopConfigEventArgs(this.gameObject));
    }

    /// <summary>
    /// Deserializes wave data for a wave given wave to parse
    /// </summary>
    /// <param name="waveNum">wave number to parse</param>
    private void DeserializeWaveData(int waveNum)
    {
        // The resource name pairs the 1-based wave number with the layout chosen above, so wave
        // index 0 with layout 2 loads "xml/Mode_BalloonPop/wave_1_2". GenerateModeConfigData must
        // run first to fill modeConfiguration.
        TextAsset xml = Resources.Load("xml/Mode_BalloonPop/wave_" + (waveNum+1) + "_" + modeConfiguration[waveNum]) as TextAsset;
        StringReader reader = new StringReader(xml.text);

        waveObjects[waveNum] = new SerializableWave();
        waveObjects[waveNum] = waveObjects[waveNum].Load(reader);
        reader.Close();

        // Dropping this reference lets the UnloadUnusedAssets call after the loop release the text
        // asset.
        xml = null;
    }
	
}
