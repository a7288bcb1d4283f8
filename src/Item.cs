/*
 * Plain data holder for an item's sprite, quantity (default 1) and stack limit (default 5).
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public Sprite itemSprite;
    public int itemQuanity = 1;
    public int maxItemStack = 5;
}
