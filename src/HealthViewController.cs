/*
 * Shows one player's name, an eased health bar, and one gem per match round that takes the
 * player's color once that many rounds are won. SetText sets the target value that Update eases
 * toward.
 */
using UnityEngine;

public class HealthViewController : MonoBehaviour {
	
	public int PlayerIndex=0;
	
	public tk2dTextMesh nameText;
	public Transform scoreCountergemPrefab;

	tk2dSprite[] gemSprites;
		
	int hpValue;
	int targetHpValue;
	
	public ProgressBarController healthBar;
	
	
	

	void Start () {
		targetHpValue = 100;
		hpValue = 100;
		healthBar.maxValue = 100f;
	
		// Gems sit 24 units apart: to the right for player 0, and mirrored to the left and flipped
		// for player 1.
		gemSprites = new tk2dSprite[GameController.RoundCount];
		Debug.Log("Round count is " + gemSprites.Length);
		for(int i=0; i < GameController.RoundCount; i++){
				
			Transform gem = (Transform)Instantiate( scoreCountergemPrefab );
			
			gem.parent = this.transform;
			gem.localPosition = new Vector3( i * 24 * (PlayerIndex == 0 ? 1 : -1), -39, 0f);
			gem.GetComponent<tk2dSprite>().scale = new Vector3( 0.65f * (PlayerIndex == 0 ? 1 : -1), 0.65f, 0.65f);
				
			gemSprites[i] = gem.GetComponent<tk2dSprite>();
			
			Debug.Log("Gem created");
		}
	
	}
	
	void Update () {
		
		healthBar.currentValue = Mathf.Lerp( healthBar.currentValue, hpValue, 0.25f );
		
		// The displayed value eases 10% toward the target each frame, rounded toward the target so
		// it reaches it.
		hpValue = hpValue < targetHpValue ? Mathf.CeilToInt( Mathf.Lerp( hpValue, targetHpValue, 0.1f) ) : (int)Mathf.Lerp( hpValue, targetHpValue, 0.1f); 
		
		
		for(int i=0; i < gemSprites.Length; i++){
			// Gem i lights up when the score is above i, e.g. a score of 2 colors gems 0 and 1.
			if( GameController.Scores[PlayerIndex] > i ){
				
				
				gemSprites[i].color = GameController.RagDolls[PlayerIndex].BoxModelColor;
					
			}else{
				gemSprites[i].color = Color.white;
			}
		}
	}
	
	public void SetText ( string charname, float HP, float maxHP )
	{
		// The percentage is truncated, e.g. 37.9 of 50 gives 75, but any health below 1% still
		// shows 1, so health above zero never reads 0.
		HP = Mathf.Clamp( HP, 0, maxHP );
		float hpPercent = (HP / maxHP) * 100;
		targetHpValue = (int)hpPercent;
		
		if( hpPercent > 0f && hpPercent < 1f )
			targetHpValue = 1;
		
		nameText.text = charname;
		
		nameText.Commit();
	}

	
	
}
