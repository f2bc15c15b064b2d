/*
 * Drives one pooled coin: a tap or bonus spawn lifts it one unit, flies it to GameManager's fly
 * target and hides its visuals, and Update then counts it and returns it to the spawner once the
 * collect particles stop. Uncollected normal coins expire after LifeInterval seconds without being
 * counted.
 */
using DG.Tweening;
using UnityEngine;

public class Coin : MonoBehaviour {


    public float LifeInterval = 8;
    public ParticleSystem collect;
    public GameObject idle;
    public GameObject coinParent;
    public bool collected = false;
    private float interval;
    public bool isBonus = false;

    void OnMouseDown()
    {
        OnDown();
    }

    public void OnSpawn()
    {
        interval = LifeInterval;
        isBonus = false;
        
        coinParent.SetActive(true);
        idle.SetActive(true);
        collected = false;
    }

    /// <summary>
    /// Bonus coins start already collected, so they skip the tap and are exempt from expiry.
    /// </summary>
    public void OnSpawnCollected()
    {
        isBonus = true;
        coinParent.SetActive(true);
        collect.Play();
        collected = true;
        
        gameObject.transform.DOMove(gameObject.transform.position + Vector3.up, 0.5f).SetEase(Ease.OutSine).OnComplete(FinishedUp);
    }
    
    public void OnDown()
    {
        // Stops repeat taps from replaying the particles and restarting the flight.
        if(collected) return;
        
        collect.Play();

        idle.SetActive(false);
        collected = true;
        
        gameObject.transform.DOMove(gameObject.transform.position + Vector3.up, 0.5f).SetEase(Ease.OutSine).OnComplete(FinishedUp);
    }

    public void FinishedUp()
    {
        gameObject.transform.DOMove(GameManager.Instance.flyToTarget.transform.position, 1f).SetEase(Ease.OutSine).OnComplete(FinishedMove);
    }

    public void FinishedMove()
    {
        coinParent.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
        interval -= Time.deltaTime;
      
        if (interval < 0 && !isBonus && !collected)
        {
            CoinSpawner.Instance.RemoveCoin(gameObject);
            coinParent.SetActive(false);
            return;
        }

       
        // Waiting for both hidden visuals and stopped particles makes the count land after the
        // effect; RemoveCoin deactivates the object, so Update stops running until the coin is
        // spawned again.
        if (!coinParent.activeSelf && collect.isStopped)
        {
            GameManager.Instance.IncrementCoinInGame();
            CoinSpawner.Instance.RemoveCoin(gameObject);
           
        }
    }
}
