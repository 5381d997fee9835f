using System.Collections;
using UnityEngine;

/// <summary>
/// The pointer of a common tutorial that shows a gesture: it moves from one point to another in
/// playTime seconds, playCount times, and then hides.
/// </summary>
public class CommonTutorial : MonoBehaviour
{
    public void SetMoveWay(Vector2 startPos, Vector2 endPos, float playTime, int playCount)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(MoveWay(startPos, endPos, playTime, playCount));
    }

    private IEnumerator MoveWay(Vector2 startPos, Vector2 endPos, float playTime, int playCount)
    {
        Vector3 start = new Vector3(startPos.x, startPos.y, transform.localPosition.z);
        Vector3 end = new Vector3(endPos.x, endPos.y, transform.localPosition.z);
        for (int i = 0; i < playCount; i++)
        {
            float time = 0f;
            while (time < playTime)
            {
                transform.localPosition = Vector3.Lerp(start, end, time / playTime);
                time += Time.deltaTime;
                yield return null;
            }
            transform.localPosition = end;
        }
        gameObject.SetActive(false);
    }
}
