/*
 * Spawns smoke puffs at random intervals. Elapsed time builds up each frame, and once it passes a
 * random 0.05–0.25 s threshold a random template is instantiated inside a new SmokePuff container.
 * The threshold starts at zero.
 */
using UnityEngine;

public class Smoke : MonoBehaviour
{
	public GameObject[] templates;

	private float m_time;
	private float m_randomTime;

	void Start()
	{
		m_randomTime = 0;
	}

	void Update()
	{
		m_time += Time.deltaTime;

		if (m_time > m_randomTime)
		{
			GeneratePuff();
			m_time = 0;
			m_randomTime = Random.Range(0.05f, 0.25f);
		}
	}

	void GeneratePuff()
	{
		int i = Random.Range(0, templates.Length);

		var temp = templates[i];
		var internalItem = Instantiate(temp);

		var itemHolder = new GameObject("PuffContainer");
		var itemContainer = itemHolder.AddComponent<SmokePuff>();
		itemContainer.Init(internalItem);
	}
}
