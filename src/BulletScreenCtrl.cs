/*
 * Moves its transform left at 150 units per second every frame and destroys the object after 8
 * seconds, which is about 1200 units of travel; SetData sets the text and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 走马灯：一行文字从右向左飘过屏幕，飘完自毁
/// </summary>
public class BulletScreenCtrl : MonoBehaviour
{
    const float speed = 150f;
    const float duration = 8f;

    Text txtContent;
    float time;

    void Awake()
    {
        txtContent = GetComponent<UICtrlPair>().GetCtrlComponent<Text>("txtContent");
    }

    public void SetData(string text)
    {
        txtContent.text = text;
        time = 0;
    }

    void Update()
    {
        transform.localPosition += new Vector3(-speed * Time.deltaTime, 0, 0);
        time += Time.deltaTime;
        if (time >= duration)
        {
            Destroy(gameObject);
        }
    }
}
