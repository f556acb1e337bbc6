/*
 * Marks a scene object as a place the player can act on. Its kind is taken from its tag at start
 * and read through GetLocationType. Each frame it mirrors the state of its status component: a
 * fire shows or hides its visuals, a window swaps between open and closed sprites along with its
 * popup, and an oil pipe plays or stops the oil particles along with its popup. Furnace, water and
 * coal locations have no per-frame handling here.
 */
using UnityEngine;

public class Location : MonoBehaviour
{

    
    public enum LocationType
    {
        Fire,
        Window,
        Furnace,
        WaterSource,
        CoalSource,
        OilPipe
    }

    public Sprite openWindow;
    public Sprite closedWindow;

    private LocationType type;
    [Tooltip("dit zettem we uit wanneer we uit zijn")]
    public GameObject visuals;

    public ParticleSystem oil;

    public GameObject gameManager;

    public GameObject WindowPopup;
    public GameObject PipePopup;


    // Use this for initialization
    void Start()
    {
        // Tags are matched case-sensitively and mix cases ("fire" versus "Furnace"). An unmatched
        // tag leaves type at its default, Fire, so Update then reads a FireStatus from this
        // object.
        switch (gameObject.tag)
        {
            case "fire":
                type = LocationType.Fire;
                break;
            case "window":
                type = LocationType.Window;
                break;
            case "Furnace":
                type = LocationType.Furnace;
                break;
            case "watersource":
                type = LocationType.WaterSource;
                break;
            case "CoalBox":
                type = LocationType.CoalSource;
                break;
            case "OilPipe":
                type = LocationType.OilPipe;
                break;
            default:
                break;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        switch (type)
        {
            case LocationType.Fire:
                if (!gameObject.GetComponent<FireStatus>().burning)
                {
                    visuals.SetActive(false);
                }
                else if(gameObject.GetComponent<FireStatus>().burning)
                {
                    visuals.SetActive(true);
                }
                break;
            case LocationType.Window:
                if (!gameObject.GetComponent<WindowStatus>().isBroken)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = closedWindow;
                    WindowPopup.SetActive(false);
                }
                else
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = openWindow;
                    WindowPopup.SetActive(true);
                }
                break;
            case LocationType.OilPipe:
                if (!gameObject.GetComponent<PipeStatus>().isBroken)
                {
                    // The popup only changes when the oil's playing state flips, so it follows the
                    // particles rather than being set every frame.
                    if (oil.isPlaying)
                    {
                        PipePopup.SetActive(false);
                        oil.Stop();
                    }
                }
                else if (gameObject.GetComponent<PipeStatus>().isBroken)
                {
                    if (!oil.isPlaying)
                    {
                        PipePopup.SetActive(true);
                        oil.Play();
                    }
                }
                break;

        }
    }

    public LocationType GetLocationType()
    {
        return type;
    }
}
