/*
 * Moves a trigger volume onto the player's car every frame and shows one trail object picked from
 * the car's state, plus a flashing object and a one-shot burst near the end of the dazhao phase.
 * Another car leaving the volume while the player drives adds 60 base score, and one entering it
 * plays a horn chosen by car id. All state is read from GameManager's myCar and game state.
 */
using UnityEngine;
using System;
using Data;

public class MyCarNearTrigger : MonoBehaviour {

    public GameObject tuowei;//拖尾
    public GameObject tuoweiNuqi;//拖尾
    public GameObject tuoweiDazhao;//拖尾
    public GameObject shaceDeng;//刹车灯
    public GameObject shanshuo;


    private GameObject curShow;
    /// <summary>
    /// Set once the end burst has fired for the current dazhao trail and cleared when that trail is
    /// switched off, so each dazhao plays the burst once.
    /// </summary>
    private bool isEndBurstPlayed = false;
    private float sinceDazhaoEnd = 0;

    void Awake() {
        curShow = tuowei;
    }

    void LateUpdate() {
        if (SingletonClass<GameManager>.Instance.myCar == null)
            return;
        transform.position = SingletonClass<GameManager>.Instance.myCar.transform.position;
        GameObject go = tuowei;

        // Priority order: the plain trail whenever the game is not in the Game state, then dazhao,
        // then full or protected anger, then braking, and the plain trail for anything else.
        if (SingletonClass<GameManager>.Instance.gameState.curState != GameState.StateType.Game) {
            go = tuowei;
        }
        else if (SingletonClass<GameManager>.Instance.myCar.dazhao) {
            go = tuoweiDazhao;
        }
        else if (SingletonClass<GameManager>.Instance.myCar.curAnger >= DataServer.levelMaxAnger || SingletonClass<GameManager>.Instance.myCar.angerProtect) {
            go = tuoweiNuqi;
        }
        else if (SingletonClass<GameManager>.Instance.myCar.state == MyCar.MoveType.brakecar) {
            go = shaceDeng;
        }


        // The old object is switched off before the new one is switched on, and curShow changes
        // only when the chosen object is inactive.
        if (curShow != go && curShow != null) {
            if (curShow == tuoweiDazhao)
                isEndBurstPlayed = false;
            curShow.gameObject.SetActive(false);
        }

        if (!go.gameObject.activeSelf) {
            curShow = go;
            curShow.gameObject.SetActive(true);
        }

        if (tuoweiDazhao.activeSelf) {
            // This is negative until the dazhao duration has passed. Example: dazhaoTimeLeng 5 and
            // a start at 100 s give -1.5 at 103.5 s, which lights shanshuo, and -0.05 at 104.95 s,
            // which also fires the burst.
            sinceDazhaoEnd = Time.realtimeSinceStartup - SingletonClass<GameManager>.Instance.myCar.dazhaoStartTime - DataServer.dazhaoTimeLeng;
            if (!isEndBurstPlayed && sinceDazhaoEnd > -0.1f) {
                isEndBurstPlayed = true;
                // The burst is parented to this trigger at its origin and destroys itself after 2
                // seconds.
                EffectPlay.PlayEffect(
                      "Effect_tuowei(dazhao)_03",
                      2,
                      transform,
                      Vector3.zero,
                      default(Vector3),
                      3000
                      );
            }
            shanshuo.gameObject.SetActive(sinceDazhaoEnd > -2);
        }
        else {
            shanshuo.gameObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider value) {
        // Scores only for a live car tagged car that is not the player's, while the game runs and
        // the player's car is in the move state.
        if (SingletonClass<GameManager>.Instance.gameState.curState == GameState.StateType.Game && value.gameObject.tag == "car" && SingletonClass<GameManager>.Instance.myCar != null
            && SingletonClass<GameManager>.Instance.myCar.state == MyCar.MoveType.move && SingletonClass<GameManager>.Instance.myCar.gameObject != value.gameObject && !value.transform.GetComponent<Car>().isDead) {
            UI_Clew.Show(" +60",value.transform.position, UI_ClewItem.addScoreColor, 36, true, true);
            SingletonClass<GameManager>.Instance.myCar.baseScore +=60;
        }
    }
    void OnTriggerEnter(Collider value) {
        // Unlike the exit scoring, horns play in any game state and for any collider carrying a
        // Car, with no tag check.
        if (SingletonClass<GameManager>.Instance.myCar != null && value.gameObject != SingletonClass<GameManager>.Instance.myCar.gameObject) {
            Car car = value.transform.GetComponent<Car>();
            if (car != null) {
                // Each car plays one horn: laba3 or laba4 for cars 3, 4, 9 and 11, laba1 for cars 6
                // and 10, laba2 or laba3 for the rest.
                if (car.carId == 3 || car.carId == 4 || car.carId == 9 || car.carId == 11) {
                    // Random.Range(0, 2) on ints yields 0 or 1, so the two horns are even odds.
                    SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? SoundManager.SoundType.laba3 : SoundManager.SoundType.laba4);
                }
                else if (car.carId == 6 || car.carId == 10) {
                    SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(SoundManager.SoundType.laba1);
                }
                else {
                    SingletonClass<GameManager>.Instance.main.soundManager.PlaySound(UnityEngine.Random.Range(0, 2) == 0 ? SoundManager.SoundType.laba2 : SoundManager.SoundType.laba3);
                }
            }
        }
    }
}
