/*
 * Asset type for one shop background: its icon, full sprite and coin cost.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New BackGround", menuName = "Shop/New BackGround")]
public class ItemsShop : ScriptableObject
{
    public Sprite Icon;
    public Sprite BackGround;
    public int Cost;
}
