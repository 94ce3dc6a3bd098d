using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves four fog strips to follow the player along their edge and plays each edge's particles when
/// the player comes within the margin of it.
/// </summary>
public class FogManager : MonoBehaviour {

    [Header("GameObjects")]
    public Transform upperFog;
    public Transform rightFog;
    public Transform leftFog;
    public Transform bottomFog;

    [Header("Particles")]
    public ParticleSystem upperFogFX;
    public ParticleSystem rightFogFX;
    public ParticleSystem leftFogFX;
    public ParticleSystem bottomFogFX;

    Vector3 leftParticlesPos = Vector3.zero;
    Vector3 rightParticlesPos = Vector3.zero;
    Vector3 upperParticlesPos = Vector3.zero;
    Vector3 bottomParticlesPos = Vector3.zero;
    Vector3 playerPosition;

    /// <summary>
    /// Distances in world units: 40 horizontally, 30 vertically.
    /// </summary>
    const float marginX = 40f;
    const float marginY = 30f;

    bool positioned = false;

    public void SetPositions(Vector3 up, Vector3 bottom, Vector3 left, Vector3 right)
    {
        upperFog.localPosition = up;
        // Only world positions taken here are tracked; the follow in Update keeps each strip's
        // fixed axis from this moment.
        upperParticlesPos = upperFog.position;

        bottomFog.localPosition = bottom;
        bottomParticlesPos = bottomFog.position;

        leftFog.localPosition = left;
        leftParticlesPos = leftFog.position;

        rightFog.localPosition = right;
        rightParticlesPos = rightFog.position;

        // Update does nothing until SetPositions has run.
        positioned = true;
    }
	
	
	// Update is called once per frame
	void Update () {

        // While the player is not free all fog particles stop, and no following is done.
        if (LevelManager.Instance.playerState != LevelManager.PlayerState.ON_LAND && LevelManager.Instance.playerState != LevelManager.PlayerState.ON_SEA)
        {
            if (leftFogFX.isPlaying)
            {
                leftFogFX.Stop();
            }
            if (rightFogFX.isPlaying)
            {
                rightFogFX.Stop();
            }
            if (bottomFogFX.isPlaying)
            {
                bottomFogFX.Stop();
            }
            if (upperFogFX.isPlaying)
            {
                upperFogFX.Stop();
            }
            return;
        }

        if (PlayerMovement.Instance != null && LevelManager.Instance && positioned)
        {
            playerPosition = PlayerMovement.Instance.transform.position;

            // Top and bottom strips follow only X, side strips only Y, so each strip stays on its
            // edge.
            upperParticlesPos.x = playerPosition.x;
            bottomParticlesPos.x = playerPosition.x;
            leftParticlesPos.y = playerPosition.y;
            rightParticlesPos.y = playerPosition.y;

            upperFog.position = upperParticlesPos;
            bottomFog.position = bottomParticlesPos;
            leftFog.position = leftParticlesPos;
            rightFog.position = rightParticlesPos;

            // Distance to the left edge; the fog plays once it is under marginX.
            if (playerPosition.x - leftParticlesPos.x < marginX)
            {
                if (!leftFogFX.isPlaying)
                {
                    leftFogFX.Play();
                }
            }
            else
            { 
                if (leftFogFX.isPlaying)
                {
                    leftFogFX.Stop();
                }
            }

            if (rightParticlesPos.x - playerPosition.x < marginX)
            {
                if (!rightFogFX.isPlaying)
                {
                    rightFogFX.Play();
                }
            }
            else 
            { 
                if (rightFogFX.isPlaying)
                {
                    rightFogFX.Stop();
                }
            }

            if (playerPosition.y - bottomParticlesPos.y< marginY)
            {
                if (!bottomFogFX.isPlaying)
                {
                    bottomFogFX.Play();
                }
            }
            else
            {
                if (bottomFogFX.isPlaying)
                {
                    bottomFogFX.Stop();
                }
            }

            if (upperParticlesPos.y - playerPosition.y < marginY)
            {
                if (!upperFogFX.isPlaying)
                {
                    upperFogFX.Play();
                }
            }
            else
            {
                if (upperFogFX.isPlaying)
                {
                    upperFogFX.Stop();
                }
            }
        }
	}
}
