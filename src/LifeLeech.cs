using UnityEngine;
using TelriTor;
using System.Collections;
#if XAsPlay
using XboxCtrlrInput;
#endif

public class LifeLeech : MonoBehaviour {
    bool doDamage;

    public Enemy parent;

    void OnEnable() {
        StartCoroutine(Beam());
    }
    IEnumerator Beam() {
        if (doDamage) {
            parent.NagaLifeLeech();
            GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.kamehamehaHit).gameObject;
            temp.transform.position = Player.player.transform.position + new Vector3(0, 1f, 0);
            temp.transform.parent = Player.player.transform;
        }
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Beam());
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player") {
            doDamage = true;
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Player") {
            doDamage = false;
        }
    }
    void OnDisable() {
        StopAllCoroutines();
        doDamage = false;
    }
}
