using UnityEngine;

// What the shots and the laser share: finding the bloc ahead and hitting it as the ball does.
internal static class PowerUpShotHit
{
	// The nearest bloc that a sphere going up from 'from' meets within 'distance', or null.
	internal static BlocComponent FindBloc(Vector3 from, float radius, float distance, out Vector3 point)
	{
		// 'point' stays at 'from' when no bloc is met.
		point = from;
		BlocComponent nearest = null;
		float nearestDistance = float.MaxValue;
		// SphereCastAll gives hits in no set order, so the nearest is picked by distance.
		foreach (RaycastHit hit in Physics.SphereCastAll(new Ray(from, Vector3.up), radius, distance))
		{
			BlocComponent bloc = hit.collider.gameObject.GetComponent<BlocComponent>();
			if (bloc != null && hit.distance < nearestDistance)
			{
				point = hit.point;
				nearest = bloc;
				nearestDistance = hit.distance;
			}
		}
		return nearest;
	}

	// As BallComponent.BallHitBloc, whatever the bloc's colour; its power-up drops when it breaks.
	internal static void HitBloc(GameManager gameManager, BlocComponent bloc, Vector3 point)
	{
		Vector3 position = bloc.transform.position;
		gameManager.m_FxManager.SpawnBallHit(new Vector3(position.x, position.y, position.z - 1f));
		gameManager.m_FxManager.BallBlocCollisionParticulesSpawn(point);
		gameManager.m_SoundManager.OnPlayOneShot(sfx_e.BrickHit);
		// The particles and the power-up drop happen only when HasBennCollided returns true.
		if (gameManager.m_BlocManager.HasBennCollided(bloc))
		{
			gameManager.m_FxManager.SpawnHitParticules(bloc);
			if (bloc.powerUpType != EPowerUpType.None)
			{
				gameManager.m_PowerUpManager.SpawnPowerUp(bloc.powerUpType, position);
			}
		}
	}

	// True when the shot is done: it reached a bloc this frame (returned in 'bloc'), or left the top of the screen.
	internal static bool IsDone(APowerUpShot shot, float radius, out BlocComponent bloc, out Vector3 point)
	{
		// The cast covers the distance the shot moves this frame; m_Speed 6 at 60 frames a second
		// gives 0.1 units.
		bloc = FindBloc(shot.transform.position, radius, shot.m_Speed * Time.deltaTime, out point);
		return bloc != null || shot.transform.position.y > ScreenTop();
	}

	internal static float ScreenTop()
	{
		// This is the top centre of the viewport; only its y is used.
		return Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1f, 1f)).y;
	}
}
