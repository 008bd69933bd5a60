using UnityEngine;
using TelriTor;
#if XAsPlay
using XboxCtrlrInput;
#endif

public class EnemySpell : OgreBehaviour {
    [SerializeField]
    private Enemy parent;

    public void Awake() {
    }

    public override void Start () {
	
	}

    public override void EnableMore() {
	
	}
    public override void DisableMore() {
    }
    public override void Update() {
	
	}
}
