/*
 * Grows an egg mesh from scale 0.2 at GrowthRate per second until its x scale reaches MaxScale. It
 * then spawns the Explosion prefab once at the egg's position and enables the damage collider with
 * a one-second lifetime.
 */
using UnityEngine;

public class SnakeEggBehaviour : MonoBehaviour
{
    public GameObject MeshScaler;

    public float GrowthRate = 0.33f;
    public float MaxScale;

    public CircleCollider2D damageArea;

    public GameObject Explosion;

    private bool createdExplosion;

    // Start is called before the first frame update
    void Start()
    {
        MeshScaler.transform.localScale = Vector3.one * 0.2f;
        createdExplosion = false;
    }

    // Update is called once per frame
    void Update()
    {
        // With the default rate of 0.33 and a MaxScale of 1, growth takes about 0.8 / 0.33 ≈ 2.4
        // seconds.
        if(MeshScaler.transform.localScale.x < MaxScale){
            MeshScaler.transform.localScale += Vector3.one * Time.deltaTime * GrowthRate;
        } else {
            if(!createdExplosion){
                createdExplosion = true;
                GameObject explosion = Instantiate(Explosion);
                explosion.transform.position = transform.position;
                damageArea.enabled = true;
                damageArea.GetComponent<MoreMountains.CorgiEngine.StaminaWeaponDamageOnTouch>().LifeTime = 1;
            }
        }
    }
}
