// Stand-in for NGUI's UILabel, which can't be had here: a script that holds the text it shows.
public class UILabel : UnityEngine.MonoBehaviour
{
	public string text;
}
