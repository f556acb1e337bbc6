/*
 * Gives a carried object a type, taken from its tag at start, and keeps a bucket's sprite in step
 * with its contents each frame. Buckets move between empty, water and coal only through FillBucket
 * and ClearBucket. Neither method ever changes the screwdriver or duct tape types.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public Sprite emptyBucketSprite;
    public Sprite waterBucketSprite;
    public Sprite coalBucketSprite;


    public enum ItemType
    {
        EmptyBucket,
        WaterBucket,
        CoalBucket,
        ScrewDriver,
        DuctTape
    }

    public ItemType type;

    // Use this for initialization
    void Start()
    {
        // Tags not listed here leave type at its serialized value. The same holds for water and
        // coal buckets, since no tag maps to them.
        switch (gameObject.tag)
        {
            case "Bucket":
                type = ItemType.EmptyBucket;
                break;
            case "ScrewDriver":
                type = ItemType.ScrewDriver;
                break;
            case "DuctTape":
                type = ItemType.DuctTape;
                break;
            default:
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if(type == ItemType.EmptyBucket)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = emptyBucketSprite;
        }
        else if(type == ItemType.WaterBucket)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = waterBucketSprite;
        }
        else if(type == ItemType.CoalBucket)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = coalBucketSprite;
        }
    }

    public void ClearBucket()
    {
        if(type == ItemType.CoalBucket || type == ItemType.WaterBucket)
        {
            type = ItemType.EmptyBucket;
        }
    }

    public void FillBucket(ItemType bucketType)
    {
        // Only an empty bucket can be filled, so a water bucket must be cleared before it can take
        // coal; ItemType arguments other than coal or water are ignored.
        if(type == ItemType.EmptyBucket)
        {
            if(bucketType == ItemType.CoalBucket)
            {
                type = ItemType.CoalBucket;
            }
            else if(bucketType == ItemType.WaterBucket)
            {
                type = ItemType.WaterBucket;
            }
        }
    }

    public ItemType GetItemType()
    {
        return type;
    }
}
