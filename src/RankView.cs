/*
 * Shows rank progress. The bar either eases one eighth of the way to PlayerData.CurrentProgress
 * each frame or jumps there, and the texts show the percentage and the rank.
 */
using UnityEngine;

public class RankView : MonoBehaviour
{
	public ProgressBarController progressBar;
	public tk2dTextMesh rankNumberText;
	public bool isSmooth = true;
	public tk2dTextMesh percentageText;

	private void Start()
	{
		progressBar.currentValue = PlayerData.CurrentProgress;
	}

	private void Update()
	{
		if( isSmooth )
			progressBar.currentValue = Mathf.Lerp( progressBar.currentValue, PlayerData.CurrentProgress, 0.125f );
		else
			progressBar.currentValue = PlayerData.CurrentProgress;
		
		percentageText.text = PlayerData.CurrentProgressPercent + "%";
		// Rank is zero-based, so it is shown counting from 1.
		rankNumberText.text = (PlayerData.Rank+1).ToString();
		
		percentageText.Commit();
		rankNumberText.Commit();
	}
}
