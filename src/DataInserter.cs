using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class DataInserter : MonoBehaviour
{
    //The Leaderboard Server On This Machine
    public string insertUserURL = "http://localhost:5080/";

    //Filled By PlayerInput At Game Over; The Player's Name Is This Object's Own
    public string className;
    public string score;
    public string timeScore;

    public IEnumerator CreateUser(string name, string className, string score, string timeScore)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("className", className);
        form.AddField("score", score);
        form.AddField("timeScore", timeScore);

        UnityWebRequest www = UnityWebRequest.Post(insertUserURL, form);
        yield return www.SendWebRequest();

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
        }
    }
}
