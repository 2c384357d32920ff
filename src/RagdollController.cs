using UnityEngine;

/// <summary>
/// A fighter. Its head is steered by the joypad, or toward the opponent when the AI plays it; a
/// head that hits the other's head faster than the other moves takes health off the other.
/// </summary>
public class RagdollController : MonoBehaviour
{
	public string CharacterName;
	public int playerID;
	public Color BoxModelColor = Color.white;

	public Transform head;

	public float health = 100f;
	public float maxHealth = 100f;

	public float speed = 5f;
	public float reach = 60f;
	public float damage = 0.1f;
	public float aiSteering = 40f;

	public Vector3 Velocity { get; private set; }

	Vector3 control;

	/// <summary>
	/// The steering for this frame. Once the round has ended a fighter takes no more.
	/// </summary>
	public void ApplyControl( Vector3 steering )
	{
		control = GameController.RoundHasEnded ? Vector3.zero : steering;
	}

	private void Update()
	{
		RagdollController other = GameController.RagDolls[1 - playerID];

		if( GameController.EnableAI[playerID] )
			ApplyControl( ( other.head.position - head.position ).normalized * ( aiSteering * GameController.AIDifficulty / 100f ) );

		Velocity = control * speed;
		head.position += Velocity * Time.deltaTime;

		float hitSpeed = Velocity.magnitude - other.Velocity.magnitude;
		if( Vector3.Distance( head.position, other.head.position ) < reach && hitSpeed > 0f )
			other.health = Mathf.Max( other.health - hitSpeed * damage * Time.deltaTime, 0f );
	}
}
