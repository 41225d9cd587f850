/*
 * Holds inspector references for one friend list entry and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : MonoBehaviour
{
    public RawImage Icon;
    public Text Name;
    public UIButton Button;
    public GameObject Master;
    public GameObject JoinPrompt;
    public GameObject InvitePrompt;
    public GameObject DeleteIcon;
    public GameObject NameRoot;
}
