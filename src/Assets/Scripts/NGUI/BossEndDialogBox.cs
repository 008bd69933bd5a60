/*
 * Adds an extra background to the base dialog box: it is shown on activation, hidden on
 * deactivation, and moved onto the dialog every frame, which is placed by projecting the target
 * point through the main camera and back through the NGUI camera.
 */
using UnityEngine;
using TelriTor;

public class BossEndDialogBox : DialogBox {

    [Header("Hasirama")]
    [SerializeField]
    private GameObject dialogBG;
    [SerializeField]
    private GameObject disableBG;

    public override void ActivateDialog(Transform t)
    {
        base.ActivateDialog(t);

        if (dialogBG != null)
        {
            dialogBG.SetActive(true);
        }
    }

    public override void DeactivateDialog()
    {
        if (disableBG != null)
        {

            if (gameObject.activeInHierarchy)
            {
                disableBG.SetActive(false);
            }
        }

        if (dialogBG != null)
        {
            dialogBG.SetActive(false);
        }

        base.DeactivateDialog();
    }

    public override void Update()
    {
        // Storing the screen point in a Vector2 drops its depth, so ScreenToWorldPoint works at
        // depth zero.
        Vector2 nguiPos = mainCam.WorldToScreenPoint(target.position + (target.up * offset));
        dialogTrans.position = nguiCam.ScreenToWorldPoint(nguiPos);

        if (dialogBG != null)
        {
            // Keeps the background aligned with the dialog each frame.
            dialogBG.transform.position = dialogTrans.position;
        }
    }

}
