/*
 * Asset holding a speaker's display name, text colour and talk sound name.
 */
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "New actor", menuName = "ScriptableObjects/Actor", order = 1)]
public class Actor : ScriptableObject {
    public string actorName;
    public Color actorColor;
    public string talkSound;
}
