// Plain stand-in for the match-3 board framework (JMFUtils, AudioPlayer): the board is not rebuilt; the host sets its score.
using UnityEngine;

public class JMFBoard
{
	public long score;
}

public class JMFClock
{
	public float timeKeeper;
}

public static class JMFUtils
{
	public static JMFBoard gm = new JMFBoard ();
	public static JMFClock wc = new JMFClock ();
}

public class AudioPlayer : MonoBehaviour
{
	public bool enableSoundFX;
}
