/*
 * Spawns and times out particle effects and coin pickups through static calls that all go through
 * one scene instance. Effects are found by name among the manager's own children, cloned at a
 * position, and tracked in lists. Update removes finite particle clones once their system's
 * duration passes. Infinite ones stay until StopParticleEffect gets the returned instance ID.
 * Coins fly straight to a target; on arrival they add to GameManager money and play a sound, then
 * fade out and are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public enum CoinVFXType
{
    /// <summary>
    /// Each value is also the number of coins PlayCoinEffect spawns, read by casting it to int.
    /// </summary>
    Small = 1,
    Medium = 2,
    Large = 3
}

public class VfxManager : MonoBehaviour
{
    [SerializeField]
    public float CoinVelocity = 15.0f;
    [SerializeField]
    public float CoinFadeoutTime = 1.0f;

    /// <summary>
    /// A tracked particle clone; timeRemaining counts down only when infinite is false.
    /// </summary>
    private struct ParticleEffect
    {
        public GameObject gameObject;
        public bool infinite;
        public float timeRemaining;
    }

    private enum CoinState
    {
        Moving,
        Fadeout
    }

    /// <summary>
    /// One flying coin; timeRemaining holds travel time while Moving and fade time during Fadeout.
    /// </summary>
    private struct CoinEffect
    {
        public GameObject gameObject;
        public Vector3 velocity;
        public float timeRemaining;
        public CoinState state;
        public int moneyEarned;
    }

    private static VfxManager instance;
    private List<ParticleEffect> particleEffects = new List<ParticleEffect>();
    private List<CoinEffect> coinEffects = new List<CoinEffect>();

    //Call this function to play a particle effect. The object passed into the function is the instance ID (GameObject.GetInstanceID()) of the spawned particle. 
    //NOTE: DON'T USE THIS if you already know the GameObject and can access it, in this case you can just call PlayParticleEffect on the GameObject itself!
    public static int PlayParticleEffect(string name, Vector3 position, bool infinite = false)
    {
        if (!instance)
        {
            Debug.Log("ERROR: No VfxManager found! Make sure to add it to the scene!");
            // -1 is the failure ID, and StopParticleEffect returns at once when given it.
            return -1;
        }

        return instance.PlayParticleEffectInternal(name, position, infinite);
    }

    public static int PlayParticleEffect(string name, Vector2Int coordinates, bool infinite = false)
    {
        if (!instance)
        {
            Debug.Log("ERROR: No VfxManager found! Make sure to add it to the scene!");
            return -1;
        }

        // If GameManager, its tile map or the tile is missing, the effect still plays, at the
        // world origin.
        Vector3 position = new Vector3(0, 0, 0);
        GameObject obj = GameObject.Find("GameManager");

        if (obj)
        {
            TileMap tileMap = obj.GetComponent<GameManager>().GetTileMap();

            if(tileMap != null)
            {
                Tile tile = tileMap.GetTile(coordinates.x, coordinates.y);

                if (null != tile)
                {
                    position = tile.gameObject.transform.position;
                    position.x -= 0.4f;
                    position.y += 0.5f;
                    position.z -= 0.4f;
                }
            }
        }

        return instance.PlayParticleEffectInternal(name, position, infinite);
    }

    //The actual implentation of PlayParticleEffect. You should never call this function outside of VfxManager.cs
    private int PlayParticleEffectInternal(string name, Vector3 position, bool infinite = false)
    {
        // Transform.Find matches direct children by name, so every effect template must sit under
        // this manager's object.
        Transform child = gameObject.transform.Find(name);
        GameObject obj = child ? child.gameObject : null;

        if (obj)
        {
            ParticleEffect particle;
            particle.gameObject = Instantiate(obj, position, obj.transform.rotation);
            particle.infinite = infinite;
            // Lifetime is the template's main duration, read from the template rather than the
            // clone.
            particle.timeRemaining = obj.GetComponent<ParticleSystem>().main.duration;
            particleEffects.Add(particle);
            return particle.gameObject.GetInstanceID();
        }
        else
        {
            Debug.Log("ERROR: No particle effect with the name \"" + name + "\" found!");
        }

        return -1;
    }
    
    public static void PlayCoinEffect(CoinVFXType coinVfxType, Vector3 startPosition, Vector3 endPosition, int moneyEarned)
    {
        // Unlike the particle calls, this has no instance check, and it needs a child named Coin.
        GameObject coin = instance.gameObject.transform.Find("Coin").gameObject;
        int numCoins = (int) coinVfxType;

        for (int i = 0; i < numCoins; ++i)
        {
            Vector3 position = startPosition;
            // Each coin starts up to 0.25 off in x and z and gets a speed within 1 of
            // CoinVelocity, so the coins spread apart.
            position.x += Random.Range(-0.25f, 0.25f);
            position.z += Random.Range(-0.25f, 0.25f);
            float velocity = instance.CoinVelocity + Random.Range(-1.0f, 1.0f);
            Vector3 direction = endPosition - position;
            direction.Normalize();

            CoinEffect effect;
            effect.gameObject = Instantiate(coin, position, coin.transform.rotation);
            effect.velocity = direction * velocity;
            // Travel time is distance over speed; for example, 7.5 units at 15 per second gives
            // 0.5 s of movement.
            effect.timeRemaining = (endPosition - position).magnitude / velocity;
            effect.state = CoinState.Moving;
            // Only the first coin carries the money, so a Large effect with 3 coins credits
            // moneyEarned once.
            effect.moneyEarned = (i == 0 ? moneyEarned : 0);
            instance.coinEffects.Add(effect);
        }
    }

    //Call this function to stop an infinite particle effect
    public static void StopParticleEffect(int instanceID)
    {
        if (-1 == instanceID)
        {
            return;
        }

        // Only the first matching entry is destroyed and removed; an unknown ID does nothing.
        for (int i = 0; i < instance.particleEffects.Count; ++i)
        {
            if (instanceID == instance.particleEffects[i].gameObject.GetInstanceID())
            {
                Destroy(instance.particleEffects[i].gameObject);
                instance.particleEffects.RemoveAt(i);
                return;
            }
        }
    }

    private void Awake()
    {
        // The stored instance is the component on the object named VfxManager, found by name
        // rather than taken from this.
        instance = GameObject.Find("VfxManager").GetComponent<VfxManager>();
    }

    private void Update()
    {
        // Entries are structs, so each is copied out, changed and written back. Removing one
        // decrements i so the next entry is not skipped.
        for (int i = 0; i < particleEffects.Count; ++i)
        {
            ParticleEffect particle = particleEffects[i];

            if (!particle.infinite)
            {
                particle.timeRemaining -= Time.deltaTime;

                if (particle.timeRemaining <= 0.0f)
                {
                    Destroy(particle.gameObject);
                    particleEffects.RemoveAt(i--);
                }
                else
                {
                    particleEffects[i] = particle;
                }
            }
        }

        for (int i = 0; i < coinEffects.Count; ++i)
        {
            CoinEffect coinEffect = coinEffects[i];
            coinEffect.timeRemaining -= Time.deltaTime;

            switch (coinEffect.state)
            {
                case CoinState.Moving:
                    {
                        Transform transform = coinEffect.gameObject.transform;
                        Vector3 position = transform.position;
                        position += coinEffect.velocity * Time.deltaTime;
                        transform.position = position;

                        // On arrival, money is credited and the sound posted once, because the
                        // state then becomes Fadeout with a new timer.
                        if (coinEffect.timeRemaining <= 0.0f)
                        {
                            GameObject.Find("GameManager").GetComponent<GameManager>().money += coinEffect.moneyEarned;
                            AkSoundEngine.PostEvent("Play_Coins", coinEffect.gameObject);
                            coinEffect.state = CoinState.Fadeout;
                            coinEffect.timeRemaining = CoinFadeoutTime;
                        }
                    }
                    break;
                case CoinState.Fadeout:
                    {
                        Renderer renderer = coinEffect.gameObject.GetComponent<Renderer>();
                        Color color = renderer.material.color;
                        // Alpha falls by 1/CoinFadeoutTime per second and never below 0; with 1 s
                        // it drops 0.5 every half second.
                        color.a = Mathf.Max(0.0f, color.a - (1.0f / CoinFadeoutTime) * Time.deltaTime);
                        renderer.material.color = color;
                    }
                    break;
            }

            // Runs after the switch, so an arriving coin whose timer was just refilled lives on
            // into its fade; a finished fade destroys it.
            if (coinEffect.timeRemaining <= 0.0f)
            {
                Destroy(coinEffect.gameObject);
                coinEffects.RemoveAt(i--);
            }
            else
            {
                coinEffects[i] = coinEffect;
            }
        }
    }
}
