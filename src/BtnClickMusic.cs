/*
 * Plays the UI button sound at the saved effect volume each time this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnClickMusic : MonoBehaviour
{

    Button btn;
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(BtnMusic);
    }

    void BtnMusic()
    {
        MonoSingleton<MusicMgr>.Instance.PlayEffect(MusicType.UI.btnMusic, true, DataManager.GetInstance().GameData.sfxVolume);
    }
}
