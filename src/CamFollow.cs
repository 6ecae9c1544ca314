/*
 * Moves the camera one screen at a time when the player crosses the edge of the current view.
 * Update checks whether the player is more than half a screen width (17) or height (9.563) from
 * the camera centre and, if so, sets a target one screen away on that axis. FixedUpdate then
 * slides the camera there with SmoothDamp and clears startMoveCam on arrival, and no new move
 * starts while one is under way.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
    [SerializeField] private Transform player;

    private float newPosiX = 17f;
    private float newPosiY = 9.563f;

    /// <summary>
    /// SmoothDamp's per-axis velocity state, kept between calls.
    /// </summary>
    private Vector2 distacia;
    private Vector2 posi;

    [SerializeField] private float velocidade = 0.1f;


    [SerializeField] private float targetPosition;
    private Vector2 lastPosition;

    [SerializeField] private bool startMoveCam;
    [SerializeField] private bool moveX;

    private void Start()
    {
        lastPosition = transform.position;//recebi a posi inicial da camera
    }

    private void Update()
    {
        if (!startMoveCam)
        {
            // Checks run in order left, right, down, up, so each transition moves one axis only.
            // Example: camera at x 0, player at x 9 > 8.5, target becomes 17.
            if (player.position.x < transform.position.x - newPosiX / 2f)//map 1-5 esquerda
            {
                targetPosition = lastPosition.x - newPosiX; //seta nova posi da camera
                startMoveCam = true; //ativa movimento da camera
                moveX = true;
            }
            else if(player.position.x > transform.position.x + newPosiX / 2f)//map 1-5 direita
            {
                targetPosition = lastPosition.x + newPosiX;
                startMoveCam = true;
                moveX = true;
            }
            else if(player.position.y < transform.position.y -  newPosiY / 2f)//map 1-5 baixo
            {
                targetPosition = lastPosition.y - newPosiY;
                startMoveCam = true;
                moveX = false;
            }
            else if(player.position.y > transform.position.y + newPosiY / 2f)//map 1-5 cima
            {
                targetPosition = lastPosition.y + newPosiY;
                startMoveCam = true;
                moveX = false;
            }
        }
    }
    private void FixedUpdate()
    {
        if(startMoveCam)
        {
            if(moveX)
            {
                posi.x = Mathf.SmoothDamp(transform.position.x, targetPosition, ref distacia.x, velocidade);
                transform.position = new Vector3(posi.x, transform.position.y, transform.position.z);

                // Verifica se chegou ao destino exatamente
                if (Mathf.Approximately(posi.x, targetPosition))
                {
                    startMoveCam = false;
                    velocidade = 0.1f;
                }
                else if (Mathf.Abs(posi.x - targetPosition) < 5f)
                {
                    // Within 5 units of the target the smooth time drops to 0.05 so the last
                    // stretch closes faster; it returns to 0.1 on arrival.
                    velocidade = 0.05f;
                }
            }
            else
            {
                posi.y = Mathf.SmoothDamp(transform.position.y, targetPosition, ref distacia.y, velocidade);
                transform.position = new Vector3(transform.position.x, posi.y, transform.position.z);

                // Verifica se chegou ao destino exatamente
                if (Mathf.Approximately(posi.y, targetPosition))
                {
                    startMoveCam = false;
                    velocidade = 0.1f;
                }
                else if (Mathf.Abs(posi.y - targetPosition) < 5f)
                {
                    velocidade = 0.05f;
                }
            }

            // Targets are computed from lastPosition, so it has to follow wherever the camera
            // stops.
            lastPosition = transform.position; //recebe nova posi caso tenha alterado a camera
        }
    }
}
