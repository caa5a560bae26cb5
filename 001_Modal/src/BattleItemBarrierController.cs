/*
 * Barrier pickup: a Player-tagged collider that touches it is put into barrier mode with the
 * barrier HP from the shared run parameters, and a pickup sound plays.
 */
using UnityEngine;

public class BattleItemBarrierController : MonoBehaviour
{
  private float timer;
  private int waitingRevivalTime = 5;

  void OnTriggerEnter2D( Collider2D other )
  {
        // アイテムが消えていたら無視
        if (renderer.enabled == false)
        {
            return;
        }
    
    if( other.tag != "Player" ) { return; }

    RunParameter runParam = RunParameter.instance;

    BattlePlayerController playerController = other.GetComponent<BattlePlayerController>();

    playerController.StartBarrierMode( runParam.barrierHP );

    AudioPlayer.PlaySE( "GetItem" );

    timer = 0;
    // The renderer's enabled flag is the pickup's only availability state, so hiding it both
    // blocks further touches and starts Update's revival countdown.
    renderer.enabled = false;
  }

  void Update()
  {
    if( renderer.enabled == false )
    {
      timer += Time.deltaTime;

      // Strictly greater than five, so the pickup reappears on the first frame after five whole
      // seconds have built up.
      if( timer > waitingRevivalTime )
      {
        renderer.enabled = true;
      }
    }
  }
}
