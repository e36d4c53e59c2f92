/*
 * Grind rail placement with two sides at x = ±4; choosing a side mirrors the rail on x. Vertical
 * level is fixed, and the local height is forced to 0.5 after every limit check.
 */
using UnityEngine;

[RequireComponent(typeof(GrindParts))]
[ExecuteInEditMode]
public class GrindElement : Element {

	public Vector2 m_limits = new Vector2(4f, 0);
	
	private GrindPosition m_rail;
	private BuildGrind m_buildGrind;

	public BuildGrind GetBuildElement() {
		if (m_buildGrind == null) {
			LoadBuildElementFromScene();
		}
		
		return m_buildGrind;
	}
	
	public void LoadBuildElementFromScene() {
		m_buildGrind = new BuildGrind();
		m_buildGrind.LoadFromScene(gameObject);
	}

	public override int Level {
		get { return m_level; }
		// Level cannot be changed; GetLevelRange reports 0..0.
		set {}
	}

	public override int Lane {
		get { return (int)m_rail; }
		set {
			m_rail = (GrindPosition)value;
			switch(m_rail) {
				case GrindPosition.LEFT:
					// LEFT flips local scale x to -1 so the rail faces inwards; RIGHT restores 1.
					transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
					SetActualPosition(new Vector3(-m_limits.x, m_limits.y, transform.position.z));
					break;
				case GrindPosition.RIGHT:
					transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
					SetActualPosition(new Vector3(m_limits.x, m_limits.y, transform.position.z));
					break;
			}
			
			LimitTransform();
		}
	}

	protected override void LimitTransform() {
		base.LimitTransform ();
		Vector3 pos = transform.localPosition;
		// Force the position to be in the center of the rail
		pos.y = .5f;
		transform.localPosition = pos;
	}

	public override string RailString {
		get { return m_rail.ToString(); }
	}

	public override Vector2 GetPosRange() {
		return new Vector2(0,1);
	}
	
	public override Vector2 GetLevelRange() {
		return new Vector2(0,0);
	}

	protected override void InitPosition() {
		// Set Lane
		if (transform.position.x <= -m_limits.x) {
			m_rail = GrindPosition.LEFT;
		} else {
			m_rail = GrindPosition.RIGHT;
		}

		base.InitPosition ();
	}
}
