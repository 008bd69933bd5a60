/*
 * Shows a fading name tag for an enemy type, parented under a given transform; Open plays the
 * alpha tween forward and Close plays it back.
 */
using UnityEngine;

public class EnemyPopUp : OgreBehaviour {

    [SerializeField]
    private TweenAlpha popUp;
    private Transform popTrans;

    [SerializeField]
    private UILabel nameLabel;

    public void Awake()
    {
        popTrans = transform;
    }

    public void Open(EnemyEnums.EnemyEnum e, Transform parent)
    {
        popUp.PlayForward();

        // The red boss variant reads the same name data as the plain boss.
        if (e == EnemyEnums.EnemyEnum.MonkeyMeleeBossRed)
        {
            e = EnemyEnums.EnemyEnum.MonkeyMeleeBoss;
        }

        EnemyEnums.EnemyEnum convert = e;

        string name = EnemyManager.eManager.FetchEnemyData(convert.ToString(), "name");
        nameLabel.text = name;

        popTrans.parent = parent;
        // Placed 100 units above the new parent in its local space.
        popTrans.localPosition = new Vector3(0, 100, 0);
    }

    public void Close()
    {
        popUp.PlayReverse();
    }
}
