/*
 * Runs a one-time collectable whose found flag is stored through RemotePrefsAgent under
 * EASTER_EGG_FOUND. Start decides whether it stays. With no GameManager instance it stays only
 * once found, with menu animations on. With a GameManager it stays only while not yet found. A
 * vehicle entering its trigger marks it found, saves the flag, plays the Clap trigger, shows a
 * message and destroys the object five seconds later.
 */
using System.Collections;
using UnityEngine;
using ParkingGame.Localization;

public class EasterEggBehaviour : MonoBehaviour
{
    private Animator animator;
    private bool isFound = false;

    private void Start()
    {
        isFound = bool.Parse(PluginAgents.RemotePrefsAgent.GetString("EASTER_EGG_FOUND", bool.FalseString));

        animator = GetComponent<Animator>();
        if (ParkingGame.Gameplay.GameManager.Instance == null)
        {
            if (!isFound)
            {
                Destroy(gameObject);
            }
            else
            if (animator != null)
            {
                animator.SetBool("menusAnimations", true);
            }
        }

        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            if (isFound)
            {
                Destroy(gameObject);
            }
            else
            if (animator != null)
            {
                animator.SetBool("menusAnimations", false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The isFound check keeps later entries from saving the flag again or replaying the
        // effect.
        if (!isFound && other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            isFound = true;

            PluginAgents.RemotePrefsAgent.SetString("EASTER_EGG_FOUND", bool.TrueString);

            PlayAnimation();
        }
    }

    private void PlayAnimation()
    {
        if (animator != null)
        {
            animator.SetTrigger("Clap");
        }
        StartCoroutine(DestroyWithMessage());
    }

    private IEnumerator DestroyWithMessage()
    {
        if (MessageDisplayManager.Instance != null)
        {
            MessageDisplayManager.Instance.DisplayMessage("YOU HAVE FOUND\nA GOLDEN DOLPHIN!", MessageStyle.Warning);
        }

        // This is a realtime wait, so the countdown runs even when the time scale is zero.
        yield return new WaitForSecondsRealtime(5f);
        Destroy(gameObject);
    }

}
