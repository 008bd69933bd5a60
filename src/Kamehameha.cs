using UnityEngine;
using TelriTor;
#if XAsPlay
using XboxCtrlrInput;
#endif

public class Kamehameha : OgreBehaviour {
    [SerializeField]
    private Enemy parent;

    private bool hitOnce;

    public override void EnableMore() {
        hitOnce = true;
    }
    void FixedUpdate() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit)) {
            if (hit.transform.tag == Tags.Tag.Wall.ToString() || hit.transform.tag == Tags.Tag.Collision.ToString()) {
                float dis = Vector3.Distance(transform.position, hit.point);
                dis = dis * 0.15f;
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, dis);
            }
        }
    }
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == Tags.Tag.Player.ToString() && hitOnce) {
            hitOnce = false;
            Player.player.GetPlayerEffects().Burnt(parent);
            Player.player.HPLoss(parent, parent.GetDamage(), Enemy.SpecialAttack.None, -Player.player.transform.forward, 4);
            Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.kamehamehaHit);
            parent.BeamHit();
        }
    }
}
