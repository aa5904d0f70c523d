using MoreMountains.CorgiEngine;
using UnityEngine;

public class TotemHandler : MonoBehaviour
{
    public CharacterSummonTotem Owner;
    public CharacterSummonOrcTotem OwnerOrc;
    /// <summary>
    /// Counts elapsed time upward, from 0 toward LifeTime.
    /// </summary>
    private float _timeAlive;
    public float LifeTime = 20;
    Health _health;

    public bool proccedDeathEvent;

    // Start is called before the first frame update
    void Start()
    {
        _health = GetComponent<Health>();
        proccedDeathEvent = false;
        _timeAlive = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // With LifeTime 20 the totem is forced to zero health about 20 seconds after Start.
        if (_timeAlive < LifeTime)
        {
            _timeAlive += Time.deltaTime;
        }
        else if (!proccedDeathEvent) {
            _health.CurrentHealth = 0;
        }

        // Also catches death from damage; proccedDeathEvent makes the owner notification and Kill
        // run only once.
        if (_health.CurrentHealth <= 0 && !proccedDeathEvent) {
            if (Owner != null)
            {
                Owner.DestroyTotem();
            }
            if (OwnerOrc != null)
            {
                OwnerOrc.DestroyTotem();
            }
            _health.Kill();
            proccedDeathEvent = true;

        }
    }
}
