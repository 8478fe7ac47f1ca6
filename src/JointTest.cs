using UnityEngine;

/// <summary>
/// Тестовый класс: периодически толкает тело в случайную сторону.
/// </summary>
public class JointTest : MonoBehaviour
{
	void Start()
	{
		// Pushes the body every 5 s, starting after 1 s, with a small random sideways force.
		InvokeRepeating("Wind", 1f, 5f);
	}

	void Update()
	{
	}

	private void Wind()
	{
		this.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.1f, 0.1f), 0));
	}
}
