/*
 * Records a child object's parent and local pose when Parent is called. Disconnect unparents it
 * and shows it. A reset or main-menu change puts it back under that parent with the saved pose and
 * hides it.
 */
using UnityEngine;
using Tags;

public class Skeleton : OgreBehaviour
{
    [SerializeField]
    Transform parent;
    Transform skeleton;
    Vector3 pos;
    Vector3 rot;
    Vector3 scale;

    /// <summary>
    /// Call this before Disconnect or ResetSkeleton, since both use the skeleton transform it sets.
    /// </summary>
    public void Parent(Transform t)
    {
        skeleton = this.transform;
        parent = t;
        pos = skeleton.localPosition;
        rot = skeleton.localEulerAngles;
        scale = skeleton.localScale;
        this.gameObject.tag = Tag.Skeleton.ToString();
    }

    public void Disconnect()
    {
        skeleton.parent = null;
        skeleton.gameObject.SetActive(true);
    }

    public override void ResetBehaviour()
    {
        ResetSkeleton();
    }

    public override void MainMenuBehaviour()
    {
        ResetSkeleton();
    }

    public void ResetSkeleton()
    {
        if(parent != null)
        {
            skeleton.parent = parent;
        }
        else
        {
            Debug.LogError("Skeleton Error");
        }
        skeleton.localPosition = pos;
        skeleton.localEulerAngles = rot;
        skeleton.localScale = scale;
        this.gameObject.SetActive(false);
    }
}
