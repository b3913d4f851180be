/*
 * Turns trigger volumes into interaction points: when a collider whose tag is in activatorTags
 * enters or leaves, the enter or exit UnityEvents fire, and water and shop points set the
 * GameManager's currentResource. A point can also drive a paged text panel through AutoType,
 * stepping through PointText. It can forward purchases to a serializable Shop, which checks cash
 * against fixed prices, marks the item owned, unlocks an inventory button, writes a PlayerPrefs
 * flag, deducts cash through GameManager.ReduceCash and raises the item's event.
 */
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class Shop
{
    [Header(" ============= Armor Shops Events ============= ")]
    public UnityEvent ArmorBuyEvents;
    public UnityEvent ArmorRepairEvents;

    [Header(" ============= Weapons Shop Events ============= ")]
    public UnityEvent LightSwordBuyEvents;
    public UnityEvent HeavySwordBuyEvents;
    
    /// <summary>
    /// Filled by Start, which BuyShopItem calls before each purchase because this plain class gets
    /// no Unity callbacks.
    /// </summary>
    private GameManager gm;
    private PlayerScript ps;
    

    public void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        ps = gm.player.GetComponent<PlayerScript>();
    }

    /// <summary>
    /// itemName picks a branch by exact string match, and an unknown name does nothing. The prices
    /// are Armor 50, RepairArmor 25, LightSword 100 and HeavySword 300.
    /// </summary>
    public void BuyAtShop(string itemName)
    {
        EventTriggerSystem shopScript = gm.currentResource.GetComponent<EventTriggerSystem>();
        // This outer test only rules out zero or negative cash; each branch also checks its own
        // price.
        if (gm.cash > 0)
        {
            // Buy armor
            if (itemName == "Armor" && gm.cash >= 50)
            {
                // Buying armour that is already owned spends nothing. Otherwise armour goes to a
                // full 100 and the HUD fill to 1.
                if (!ps.hasArmor)
                {
                    ps.hasArmor = true;
                    // Inventory button slots are 1 for the light sword, 2 for the heavy sword and
                    // 3 for armour.
                    gm.uicontroller.InventoryItems_Butt[3].GetComponent<Button>().interactable = true;
                    PlayerPrefs.SetInt("ArmorBought", 1);
                    gm.uicontroller.HUD.GetComponent<vHUDController>().ArmorFill.fillAmount = 1f;
                    ps.GetComponent<vThirdPersonMotor>().currentArmor = 100f;
                    gm.ReduceCash(50);
                    ArmorBuyEvents.Invoke();
                }
            }
            // Repair armor
            if (itemName == "RepairArmor" && gm.cash >= 25)
            {
                // Adds a flat 25 per call while armour is below 100, kept at 100 at most. For
                // example, 50 becomes 75 and the HUD fill shows 0.75; 90 becomes 100.
                if (ps.hasArmor && ps.GetComponent<vThirdPersonMotor>().currentArmor < 100f)
                {
                    ps.GetComponent<vThirdPersonMotor>().currentArmor = ps.GetComponent<vThirdPersonMotor>().currentArmor + 25f;
                    if (ps.GetComponent<vThirdPersonMotor>().currentArmor > 100f)
                    {
                        ps.GetComponent<vThirdPersonMotor>().currentArmor = 100f;
                    }
                    gm.uicontroller.HUD.GetComponent<vHUDController>().ArmorFill.fillAmount = ps.GetComponent<vThirdPersonMotor>().currentArmor / 100f;
                    PlayerPrefs.SetFloat("CurrentArmor", ps.GetComponent<vThirdPersonMotor>().currentArmor);
                    gm.ReduceCash(25);
                    ArmorRepairEvents.Invoke();
                }
            }
            // Buy Sword
            if (itemName == "LightSword" && gm.cash >= 100)
            {
                // The weapon is matched by GameObject name equal to itemName. The first unbought
                // match is bought and the loop stops, so one call charges once at most.
                foreach (GameObject weapon in ps.MeleeWeapons)
                {
                    if (weapon.name == itemName)
                    {
                        if (!weapon.GetComponent<PlayerWeapon>().hasBought)
                        {
                            weapon.GetComponent<PlayerWeapon>().hasBought = true;
                            gm.uicontroller.InventoryItems_Butt[1].GetComponent<Button>().interactable = true;
                            PlayerPrefs.SetInt("LightSwordBought", 1);
                            gm.ReduceCash(100);
                            LightSwordBuyEvents.Invoke();
                            break;
                        }
                    }
                }
            }
            // Heavy Sword
            if (itemName == "HeavySword" && gm.cash >= 300)
            {
                foreach (GameObject weapon in ps.MeleeWeapons)
                {
                    if (weapon.name == itemName)
                    {
                        if (!weapon.GetComponent<PlayerWeapon>().hasBought)
                        {
                            weapon.GetComponent<PlayerWeapon>().hasBought = true;
                            gm.uicontroller.InventoryItems_Butt[2].GetComponent<Button>().interactable = true;
                            PlayerPrefs.SetInt("HeavySwordBought", 1);
                            gm.ReduceCash(300);
                            HeavySwordBuyEvents.Invoke();
                            break;
                        }
                    }
                }
            }
        }
    }
}

//---------------------------------------------------------------------------------
// Event Trigger System
//---------------------------------------------------------------------------------


public class EventTriggerSystem : MonoBehaviour
{
    /// <summary>
    /// Only WaterResource and Shop change currentResource on enter or exit; Conversation and Other
    /// only fire events.
    /// </summary>
    public enum PointType
    {
        Conversation,
        WaterResource,
        Shop,
        Other
    }

    public PointType Point_Type;

    public GameObject Point_Panel;
    public List<string> activatorTags;
    public string[] PointText;
    /// <summary>
    /// Index of the next PointText page: Start shows page 0 and moves it to 1.
    /// </summary>
    private int storyIndex = 0;

    [Header(" ============= Trigger EnterExit Events ============= ")]
    public UnityEvent EnterEvents;
    public UnityEvent ExitEvents;

    [Header(" ============= Resource Consume Events ============= ")]
    public UnityEvent ResourceConsumed_Events;

    public Shop[] shops;

    public float resourceValue;

    private GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // When a panel is set, PointText needs at least one entry here. The counter advances even
        // with no panel.
        if (Point_Panel)
        {
            Point_Panel.transform.GetComponentInChildren<AutoType>().story = PointText[0];
        }
        storyIndex++;
    }

    /// <summary>
    /// Clears the panel, restarts AutoType's StartStory coroutine with the next page, and hides the
    /// Next button after the last page. With three pages, two calls show pages 1 and 2 and the
    /// second hides Next; later calls do nothing.
    /// </summary>
    public void NextStory()
    {
        if (storyIndex < PointText.Length)
        {
            Point_Panel.transform.GetComponentInChildren<AutoType>().story = string.Empty;
            Point_Panel.transform.GetComponentInChildren<Text>().text = string.Empty;
            // Stopping by name before restarting keeps two typing coroutines from writing into the
            // same Text.
            Point_Panel.transform.GetComponentInChildren<AutoType>().StopCoroutine("StartStory");
            Point_Panel.transform.GetComponentInChildren<AutoType>().story = PointText[storyIndex];
            Point_Panel.transform.GetComponentInChildren<AutoType>().StartCoroutine("StartStory");
            storyIndex++;
            if (storyIndex == PointText.Length)
            {
                Point_Panel.transform.Find("Next").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the first Shop entry is used, and its Start runs on every call to refresh its
    /// GameManager and player references.
    /// </summary>
    public void BuyShopItem(string str)
    {
        shops[0].Start();
        shops[0].BuyAtShop(str);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            EnterEvents.Invoke();
            // The sound plays only when this object carries an AudioSource.
            if (gameObject.GetComponent<AudioSource>())
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
            if (Point_Type == PointType.WaterResource)
            {
                gm.currentResource = gameObject;
            }
            if (Point_Type == PointType.Shop)
            {
                gm.currentResource = gameObject;
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            ExitEvents.Invoke();
            // Leaving a water point clears currentResource. Leaving a shop sets it to this object
            // again, so it stays until another point replaces it.
            if (Point_Type == PointType.WaterResource)
            {
                gm.currentResource = null;
            }
            if (Point_Type == PointType.Shop)
            {
                gm.currentResource = gameObject;
            }
        }
    }
}
