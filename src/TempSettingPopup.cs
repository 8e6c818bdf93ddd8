/*
 * Tuning popup. On enable it copies the submarine's max speed and force, the default cannon's
 * projectile lifetime and the touch pad's reverse flag into its input fields. Each Set method
 * writes one field back when its target is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempSettingPopup : MonoBehaviour
{
    public Submarine player;
    public TouchBoost pad;
    public DefaultCannon dc;

    [SerializeField]
    private InputField playerMaxSpeed;
    [SerializeField]
    private InputField playerForcePower;
    [SerializeField]
    private InputField toosacheLiveTime;

    [SerializeField]
    private Toggle controlToggle;

    private void OnEnable()
    {
        if (player != null)
        {
            playerMaxSpeed.text = player.maxSpeed.ToString();
            playerForcePower.text = player.addForcePower.ToString();
        }

        if (dc)
        {
            toosacheLiveTime.text = dc.projectileLiveTime.ToString();
        }

        if(pad)
        {
            controlToggle.isOn = pad.isReverse;
        }
    }

    public void SetPlayerMaxSpeed()
    {
        if (player != null)
        {
            // float.Parse throws on text that is not a number, such as an empty field, and reads
            // the decimal separator from the current culture.
            player.maxSpeed = float.Parse(playerMaxSpeed.text);
        }
    }

    public void SetPlayerForcePower()
    {
        if (player != null)
        {
            player.addForcePower = float.Parse(playerForcePower.text);
        }
    }

    public void SetProjectileLiveTime()
    {
        if (dc)
        {
            dc.projectileLiveTime = float.Parse(toosacheLiveTime.text);
        }
    }

    public void SetControlToggle()
    {
        if(pad)
        {
            pad.isReverse = controlToggle.isOn;
        }
    }
}
