/*
 * Ladder pickup: a Player-tagged collider that touches it is put into ladder mode for the shared
 * ladder duration. The pickup then hides itself, ignores touches while hidden, and reappears once
 * Update has counted past two seconds.
 */
using UnityEngine;

public class BattleItemLadderController : MonoBehaviour
{
  private float timer;
  private float waitingRevivalTime = 2.0f;

  void OnTriggerEnter2D( Collider2D other )
  {
    // アイテムが消えていたら無視
    if( renderer.enabled == false )
    {
      return;
    }

    if( other.tag != "Player" ) { return; }

    BattlePlayerController playerController = other.GetComponent<BattlePlayerController>();
    BattleParameter battleParam = BattleParameter.instance;

    playerController.StartLadderMode( battleParam.ladderDuration );

    // Every touching player gets ladder mode, but the sound and voice play only when that player's
    // isMyPlayer flag is set.
    if( playerController.isMyPlayer )
    {
      AudioPlayer.PlaySE( "GetItem" );
      AudioPlayer.PlaySingleVOICE( "say_ladder" );
    }

    timer = 0;
    // Hiding the renderer is what both the trigger guard and Update check, so this line disables
    // the pickup and starts its timer.
    renderer.enabled = false;
  }

  void Update()
  {
    if( renderer.enabled == false )
    {
      timer += Time.deltaTime;

      if( timer > waitingRevivalTime )
      {
        renderer.enabled = true;
      }
    }
  }
}
