/*
 * A single item slot in the shop. Pressing it passes its position, image index and character type
 * to Shop.SetChoice, but only while the item is not sold. Child 0 is the item image, child 1 the
 * level text with the price text as its child, and child 2 the sold marker. SetNum must run before
 * SetPurchase or SetReSet, because SetNum assigns myImage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SHopChoice : ButtonBase, IPointerDownHandler
{
    private Shop shop;
    private int charType;
    private int imageNum;

    private Text text;
    private Image myImage;

    private bool buy = false;

    private Sprite graySprite;

    private Text priceText;

    GameObject sold;

    int priceGold;

    private void Awake()
    {
        text = transform.GetChild(1).GetComponent<Text>();
        priceText = transform.GetChild(1).GetChild(0).GetComponent<Text>();
        sold = transform.GetChild(2).gameObject;
    }
    /// <summary>
    /// A sold item ignores presses.
    /// </summary>
    public override void InputButton()
    {
        if (!buy)
        {
            shop.SetChoice(transform.position, imageNum, charType);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        InputButton();
    }

    public void SetPrice(int price)
    {
        priceText.text = price.ToString();
        priceGold = price;
    }


    /// <summary>
    /// A sold-out item shows its gray sprite and the sold marker, and hides the level and price
    /// group. An item for sale shows that group and hides the marker.
    /// </summary>
    public void SetNum(int _charType, Shop _shop, Sprite _image, int _imageNum, bool soldOut, Sprite _sprite, int price)
    {
        myImage = transform.GetChild(0).GetComponent<Image>();
        myImage.material = null;
        charType = _charType;
        shop = _shop;
        myImage.sprite = _image;
        imageNum = _imageNum;
        buy = soldOut;
        
        graySprite = _sprite;
        if(buy)
        {
            myImage.sprite = graySprite;
            sold.gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
        }else if(!buy)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            sold.gameObject.SetActive(false);
        }

        priceText.text = price.ToString();
        priceGold = price;
    }

    public int GetPrice()
    {
        return priceGold;
    }

    public bool GetBuy()
    {
        return buy;
    }

    public void SetLevel(string _level)
    {
        text.text = _level;
    }

    /// <summary>
    /// Marks the slot as sold in place, using the gray sprite given earlier to SetNum or SetReSet.
    /// </summary>
    public void SetPurchase()
    {
        buy = true;
        myImage.sprite = graySprite;
        sold.gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// The stored priceGold is updated too, so GetPrice returns the new item's price.
    /// </summary>
    public void SetReSet(int _charType, Sprite _image, int _imageNum, int price, Sprite _sprite)
    {
        charType = _charType;
        myImage.sprite = _image;
        graySprite = _sprite;
        imageNum = _imageNum;
        buy = false;
        myImage.material = null;
        priceText.text = price.ToString();
        priceGold = price;
        transform.GetChild(1).gameObject.SetActive(true);
        sold.gameObject.SetActive(false);
    }
}
