/*
 * Handles one player's pickup and use buttons, appending player to the input names, so "1" reads
 * "pickup1" and "use1". Trigger callbacks track the item and location the player currently
 * overlaps. Pickup swaps the held item for the overlapped one, or just drops it. Use matches the
 * held item against the location to fill a bucket or solve a problem. Solving goes through the
 * event components on eventManager, found by searching their arrays for the current location's
 * GameObject.
 */
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{


    public string player = "1";

    public GameObject hand;
    public GameObject eventManager;

    Item itemWeAreHolding;
    Item itemWeAreOnTopOf;

    Location currentLocation;

    public GameManager gameManager;

    // Use this for initialization
    void Start()
    {
        itemWeAreHolding = null;
        currentLocation = null;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("pickup" + player))
        {
            if (itemWeAreOnTopOf != null)
            {
                DropItem();
                SetHoldingItem(itemWeAreOnTopOf);
            }
            else if (itemWeAreOnTopOf == null)
            {
                DropItem();
            }
        }

        if(Input.GetButtonDown("use" + player))
        {
            Interact();
        }
    }


    /// <summary>
    /// Only the most recently entered item and location are kept; on a collider that has both
    /// components, the Item wins.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Item>(out Item item))
        {
            itemWeAreOnTopOf = item;
        }
        else if (collision.TryGetComponent<Location>(out Location loc))
        {
            currentLocation = loc;
        }
        // A collider tagged FireVisuals selects its parent Location when that parent is tagged
        // "fire", so touching a fire's visuals counts as standing at the fire.
        if (collision.tag == "FireVisuals")
        {
            if (collision.GetComponentInParent<Location>().CompareTag("fire"))
            {
                currentLocation = collision.GetComponentInParent<Location>();
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // A reference is cleared only when the collider being left is the tracked one; leaving an
        // earlier overlap does nothing. If a FireVisuals collider has no Location of its own,
        // leaving it does not clear a fire chosen through it.
        if (collision.GetComponent<Item>() == itemWeAreOnTopOf)
        {
            itemWeAreOnTopOf = null;
        }

        if (collision.GetComponent<Location>() == currentLocation)
        {
            currentLocation = null;
        }

    }

    private void DropItem()
    {
        // Dropping empties a filled bucket and undoes the +1 sorting order added at pickup.
        // DetachChildren unparents every child of the hand, not only this item.
        if (itemWeAreHolding != null)
        {
            itemWeAreHolding.ClearBucket();
            SpriteRenderer renderer = itemWeAreHolding.GetComponent<SpriteRenderer>();
            renderer.sortingOrder -= 1;
            itemWeAreHolding.transform.parent.DetachChildren();
            itemWeAreHolding = null;
        }
    }

    private void SetHoldingItem(Item item)
    {
        if (itemWeAreHolding != null)
        {
            DropItem();
        }
        itemWeAreHolding = item;

        if (itemWeAreHolding != null)
        {
            // Parenting to the hand at its local origin makes the item follow the player, and the
            // raised sorting order draws it one layer higher than when it lay on the ground.
            itemWeAreHolding.transform.SetParent(hand.transform);
            itemWeAreHolding.transform.localPosition = new Vector3(0, 0, 0);
            SpriteRenderer renderer = itemWeAreHolding.GetComponent<SpriteRenderer>();
            renderer.sortingOrder += 1;
        }
    }

    private void Interact()
    {
        // Nothing happens unless the player both stands at a location and holds an item; an item
        // that does not suit the location falls through without effect.
        if (currentLocation != null && itemWeAreHolding != null)
        {
            switch(currentLocation.GetLocationType())
            {
                case Location.LocationType.Fire:
                    if(itemWeAreHolding.GetItemType() == Item.ItemType.WaterBucket)
                    {
                        SolveCorrectFire();
                        // The bucket is emptied even when the fire was not burning, because
                        // SolveProblem then returns without effect; the furnace case below empties
                        // the coal bucket the same way.
                        itemWeAreHolding.ClearBucket();
                    }
                    break;

                case Location.LocationType.Window:
                    // Tools such as the screwdriver and duct tape are not used up.
                    if(itemWeAreHolding.GetItemType() == Item.ItemType.ScrewDriver)
                    {
                        SolveCorrectWindow();
                    }
                    break;

                case Location.LocationType.Furnace:
                    if(itemWeAreHolding.GetItemType() == Item.ItemType.CoalBucket)
                    {
                        eventManager.GetComponent<FurnaceEvent>().SolveProblem();
                        itemWeAreHolding.ClearBucket();
                    }
                    break;

                case Location.LocationType.CoalSource:
                    if(itemWeAreHolding.GetItemType() == Item.ItemType.EmptyBucket)
                    {
                        itemWeAreHolding.FillBucket(Item.ItemType.CoalBucket);
                    }
                    break;

                case Location.LocationType.WaterSource:
                    if (itemWeAreHolding.GetItemType() == Item.ItemType.EmptyBucket)
                    {
                        itemWeAreHolding.FillBucket(Item.ItemType.WaterBucket);
                    }
                    break;
                case Location.LocationType.OilPipe:
                    if (itemWeAreHolding.GetItemType() == Item.ItemType.DuctTape)
                    {
                        SolveCorrectPipe();
                    }
                    break;
                default:
                    break;
                
            }
        }
    }

    void SolveCorrectWindow()
    {
        // A linear search finds the window whose GameObject is the current location; a location
        // not listed in windows is never solved. Fires and pipes below follow the same pattern.
        for (int i = 0; i < eventManager.GetComponent<WindowEvent>().windows.Length; i++)
        {
            if (eventManager.GetComponent<WindowEvent>().windows[i] == currentLocation.gameObject)
            {
                eventManager.GetComponent<WindowEvent>().SolveProblem(eventManager.GetComponent<WindowEvent>().windows[i].GetComponent<WindowStatus>());
            }
        }
    }

    void SolveCorrectFire()
    {
        for (int i = 0; i < eventManager.GetComponent<FireEvent>().fires.Length; i++)
        {
            if (eventManager.GetComponent<FireEvent>().fires[i] == currentLocation.gameObject)
            {
                eventManager.GetComponent<FireEvent>().SolveProblem(eventManager.GetComponent<FireEvent>().fires[i].GetComponent<FireStatus>());
            }
        }
    }

    void SolveCorrectPipe()
    {
        for (int i = 0; i < eventManager.GetComponent<PipeEvent>().pipes.Length; i++)
        {
            if (eventManager.GetComponent<PipeEvent>().pipes[i] == currentLocation.gameObject)
            {
                eventManager.GetComponent<PipeEvent>().SolveProblem(eventManager.GetComponent<PipeEvent>().pipes[i].GetComponent<PipeStatus>());
            }
        }
    }
}
