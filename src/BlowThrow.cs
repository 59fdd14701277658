/*
 * Lets the player place mines by tapping the level and keeps the mine counter panel in step.
 * Resize lays out the panel for one to four mines, and Update raycasts the first touch, spawns a
 * mine at the hit point, decrements both its own NumberOfbombs and the manager's bombthrowned, and
 * marks the used slot. GameManagerrs sets NumberOfbombs and calls BombReUse, ResetBombs and Resize
 * on each level load, and toggles Active to allow or block placing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BlowThrow : MonoBehaviour
{
    public RawImage[] bombUI;

    public RectTransform[] bombrect;

    public Color changecolor;

    public Color WhilteColor;

    public int NumberOfbombs;


    public RectTransform backmine;


    /// <summary>
    /// Every mine spawned in the current level, kept so ResetBombs can destroy them when the level
    /// reloads.
    /// </summary>
    List<GameObject> bombsplaced = new List<GameObject>(4);

    /// <summary>
    /// Only counts 1 to 4 have a layout; any other value leaves the panel as it was. Each branch
    /// activates the first N slots, sizes the backing panel for N mines and hides the slots beyond
    /// N, reusing the same four RectTransforms.
    /// </summary>
    public void Resize()
    {
        if (NumberOfbombs == 1)
        {
            ActiveAll(1);
            backmine.sizeDelta = new Vector2(121.7f, 155f);
            backmine.anchoredPosition = new Vector3(297, -45.3f, 0);
            bombrect[0].anchoredPosition = new Vector3(297, -50f, 0);
            bombrect[1].gameObject.SetActive(false);
            bombrect[2].gameObject.SetActive(false);
            bombrect[3].gameObject.SetActive(false);
        }
        #region Compare
        if (NumberOfbombs == 2)
        {
            ActiveAll(2);
            backmine.sizeDelta = new Vector2(121.7f, 295);
            backmine.anchoredPosition = new Vector3(297, -53.72f, 0);
            bombrect[0].anchoredPosition = new Vector3(297, 6f, 0);
            bombrect[1].anchoredPosition = new Vector3(297, -112, 0);
            bombrect[2].gameObject.SetActive(false);
            bombrect[3].gameObject.SetActive(false);
        }
        #endregion
        #region Compare
        if (NumberOfbombs == 3)
        {
            ActiveAll(3);
            backmine.sizeDelta = new Vector2(121.7f, 415.7f);
            backmine.anchoredPosition = new Vector3(297f, -56.9f, 0);
            bombrect[1].anchoredPosition = new Vector3(297, -61.9f, 0);
            bombrect[2].anchoredPosition = new Vector3(297, -190, 0);
            bombrect[0].anchoredPosition = new Vector3(297, 70, 0);
            bombrect[3].gameObject.SetActive(false);
        }
        #endregion
        if (NumberOfbombs == 4)
        {
            ActiveAll(4);
            backmine.sizeDelta = new Vector2(121.7f, 597f);
            backmine.anchoredPosition = new Vector3(297f, -54.5f, 0);
            bombrect[1].anchoredPosition = new Vector3(297, 6f, 0);
            bombrect[2].anchoredPosition = new Vector3(297, -112, 0);
            bombrect[3].anchoredPosition = new Vector3(297, -255, 0);
            bombrect[0].anchoredPosition = new Vector3(297, 138, 0);
        }

    }

    /// <summary>
    /// Cleared when a mine is placed and set again when the touch ends, so one tap places at most
    /// one mine although Update runs every frame.
    /// </summary>
    bool Once = true;
    [SerializeField]
    public Camera camera;
    public bool Active = false;
    public GameObject bomb;
    public SoundManager soundManager;
    void Update()
    {
        if (Active)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = camera.ScreenPointToRay(touch.position);
                if (touch.phase == TouchPhase.Began)
                {




                    if (Physics.Raycast(ray, out RaycastHit hit))
                    {
                        if (Once)
                        {
                            if (NumberOfbombs > 0)
                            {



                                // The mine uses the hit x and z but a fixed height of 0.26,
                                // whatever the height of the surface hit.
                                GameObject placedBomb = Instantiate(bomb, new Vector3(hit.point.x, 0.26f, hit.point.z), Quaternion.Euler(-90, 0, 0));
                                bombsplaced.Add(placedBomb);
                                placedBomb.GetComponent<Bomb>().soundManager = soundManager;
                                Once = false;

                                // GameManagerrs watches bombthrowned to detect that all mines are
                                // spent, so it drops together with the local count.
                                GameManagerrs.GetManager.bombthrowned--;
                                NumberOfbombs--;
                                // BombDone runs after the decrement, so it colours the slot at the
                                // new count: with 3 mines the first tap colours bombUI[2] and the
                                // last colours bombUI[0].
                                BombDone();
                            }
                        }
                    }


                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    if (!Once)
                    {
                        Once = true;
                    }

                }

            }
        }
    }

    public void BombDone()
    {
        bombUI[NumberOfbombs].color = changecolor;
    }
    public void BombReUse()
    {
        for (int i = 0; i < bombUI.Length; i++)
        {
            bombUI[i].color = WhilteColor;
        }
    }
    private void ActiveAll(int count)
    {
        for (int i = 0; i < count; i++)
        {
            bombrect[i].gameObject.SetActive(true);
        }

    }

    public void ResetBombs()
    {
        for (int i = 0; i < bombsplaced.Count; i++)
        {
            Destroy(bombsplaced[i]);
        }
        bombsplaced.Clear();
        bombsplaced.TrimExcess();
    }
}
