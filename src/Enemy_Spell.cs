using UnityEngine;
using TelriTor;
using WorldMap = WorldMapStrategyKit.WMSK;
using WorldMapStrategyKit;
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
