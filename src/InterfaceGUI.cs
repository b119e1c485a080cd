/*
 * Copies the player's current and maximum health and shield, and the nut count from the inventory,
 * into three InterfaceBar displays each frame.
 */
using UnityEngine;

public class InterfaceGUI : MonoBehaviour {
    public PlayerControl pl;
    public InterfaceBar barHealth;
    public InterfaceBar barShield;
    public InterfaceBar barNuts;

    Inventory playerInventory;


    void Awake () {
        pl = FindObjectOfType<PlayerControl>();
        playerInventory = pl.GetComponent<Inventory>();
    }

    void Update()
    {
        if (pl != null)
        {
            barHealth.value = pl.curAttribs.health;
            // Maximums come from finalAttribs, which PlayerControl sets from curAttribs each
            // physics step.
            barHealth.maxValue = pl.finalAttribs.health;

            barShield.value = pl.curAttribs.shield;
            barShield.maxValue = pl.finalAttribs.shield;

            // Reset first so the bar reads 0 when the player holds no nuts.
            barNuts.value = 0;
            if (playerInventory != null)
            {
                uint playerNutsCount = 0;
                if (playerInventory.GetItemCount(ItemMaster.instance.GetItemByName("Nut"), out playerNutsCount))
                {
                    barNuts.value = (int)playerNutsCount;
                }
            }
        }
    }

    void OnGUI()
    {
    }
}
