/*
 * Implementers set a start point, advance by time, then report position and progress.
 */
using UnityEngine;

public interface IJump
{
	void SetStartPosition(Vector3 pos);

	Vector3 GetNextPos();

	void UpdateJump(float time);

	float GetProgress();
}
