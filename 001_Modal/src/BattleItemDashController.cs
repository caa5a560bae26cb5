/*
 * Dash pickup: a Player-tagged collider that touches it gets a dash time from the shared battle
 * parameters and hears a pickup sound and a rocket voice. The pickup then hides itself until
 * Update has counted two seconds.
 */
using UnityEngine;

public class BattleItemDashController : MonoBehaviour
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

    BattleParameter battleParam = BattleParameter.instance;

    BattlePlayerController playerController = other.GetComponent<BattlePlayerController>();

    playerController.SetStartDashTime( battleParam.dashDuration );  
    
    AudioPlayer.PlaySE( "GetItem" );
    AudioPlayer.PlaySingleVOICE( "say_rocket" );
    
    // Restart the countdown from zero so each pickup waits its full time before coming back.
    timer = 0;
    renderer.enabled = false;
  }

  void Update()
  {
    if( renderer.enabled == false )
    {
      timer += Time.deltaTime;

      // With 0.5-second frames the timer reads 0.5, 1.0, 1.5, 2.0 and then 2.5, and only at 2.5
      // does it pass 2.0 and show the pickup.
      if( timer > waitingRevivalTime )
      {
        renderer.enabled = true;
      }
    }
  }
}
