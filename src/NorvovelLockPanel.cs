/*
 * A gate for grown-ups: each enable draws an addition, shows it with digit sprites, and collects a
 * two-digit answer from keypad calls to addValueToResult and deleteLastValue. A right sum plays a
 * sound on a temporary object and then fires onSuccess. A wrong sum plays the attached Animation
 * and blocks the display until endWrongAnswerAnim resets the panel.
 */
using Selbenix.Framework;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;


public class NorvovelLockPanel : MonoBehaviour {

    public UnityEvent onSuccess = new UnityEvent();

    [Header("Digits")]
    [SerializeField]
    private Sprite[] digitSprites;
    [Header("NorvovelImages Operation")]
    [SerializeField]
    private NorvovelImage imgOperande1Decade;
    [SerializeField]
    private NorvovelImage imgOperande1Unit;
    [SerializeField]
    private NorvovelImage imgOperande2;
    [SerializeField]
    private NorvovelImage imgResultDecade;
    [SerializeField]
    private NorvovelImage imgResultUnit;
    [SerializeField]
    private NorvovelImage imgInterro;

    [Header("Others")]
    [SerializeField]
    private AudioClip soundToPlay;

    const int OPERANDE1_MIN = 11;
    const int OPERANDE1_MAX = 16;
    const int OPERANDE2_MIN = 2;
    const int OPERANDE2_MAX = 8;

    private int op1Value;
    private int op2Value;
    private int resultValue;


    private bool isWrongAnswer;

    void OnEnable() {
        resultValue = 0;
        isWrongAnswer = false;
        imgInterro.gameObject.SetActive(true);
        imgResultDecade.gameObject.SetActive(false);
        imgResultUnit.gameObject.SetActive(false);
        // Random.Range with ints excludes the maximum, so op1 is 11–15 and op2 is 2–7. Every sum
        // is therefore 13–22 and always has two digits.
        op1Value = Random.Range(OPERANDE1_MIN, OPERANDE1_MAX);
        op2Value = Random.Range(OPERANDE2_MIN, OPERANDE2_MAX);
        imgOperande1Unit.setSprite(digitSprites[Mathf.FloorToInt(op1Value / 10f)]);
        imgOperande1Decade.setSprite(digitSprites[op1Value % 10]);
        imgOperande2.setSprite(digitSprites[op2Value]);
    }

    void tryToUnlock() {

        // Reached only once two digits are in: 13 + 5 needs 1 then 8 to give 18.
        if (resultValue == op1Value + op2Value) {
            StartCoroutine(coroutPlaySound());
        }
        else {
            //animation d'erreur
            isWrongAnswer = true;
            GetComponent<Animation>().Play();
        }

    }


    IEnumerator coroutPlaySound() {
        // The sound object is destroyed when playback ends, and onSuccess waits until then.
        GameObject spawn = new GameObject();
        spawn.name = soundToPlay.name;
        AudioSource audio = spawn.AddComponent<AudioSource>();
        audio.clip = soundToPlay;
        audio.Play();

        yield return new WaitWhile(() => audio.isPlaying);
        Destroy(audio.gameObject);

        onSuccess.Invoke();
    }

    public void addValueToResult(int _value) {
        // A second digit ends input, and further presses are ignored until a delete or reset.
        if (resultValue >= 10)
            return;

        // A leading 0 is not kept: pressing 0 then 5 gives 5, while 1 then 8 gives 18.
        if (resultValue > 0)
            resultValue = resultValue * 10 + _value;
        else
            resultValue = _value;

        setResultAndUnlock();
    }

    void setResultAndUnlock() {
        // During the error animation the value can still change, but nothing is shown or checked.
        if (isWrongAnswer)
            return;

        if (resultValue >= 10) {
            imgResultDecade.gameObject.SetActive(true);
            imgResultUnit.setSprite(digitSprites[Mathf.FloorToInt(resultValue / 10f)]);
            imgResultDecade.setSprite(digitSprites[resultValue % 10]);
            tryToUnlock();
        }
        else {
            imgInterro.gameObject.SetActive(false);
            imgResultUnit.gameObject.SetActive(true);
            imgResultUnit.setSprite(digitSprites[resultValue % 10]);
        }
    }

    public void endWrongAnswerAnim() {
        isWrongAnswer = false;
        resultValue = 0;
        imgResultUnit.gameObject.SetActive(false);
        imgResultDecade.gameObject.SetActive(false);
        imgInterro.gameObject.SetActive(true);
    }

    public void deleteLastValue() {
        // Deleting from 18 leaves 1 with its sprite still shown. Deleting a single digit brings
        // the question mark back.
        if (resultValue >= 10) {
            resultValue = resultValue / 10;
            imgResultDecade.gameObject.SetActive(false);
        }
        else {
            resultValue = 0;
            imgResultUnit.gameObject.SetActive(false);
            imgInterro.gameObject.SetActive(true);
        }
    }

    
}
