using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash scene: waits until the load flag is set, fades, then opens the intro scene.
/// </summary>
public class BM_cCIScene : MonoBehaviour
{
    //페이드인 페이드아웃 된 변수
    public TweenAlpha cTa;

    //리소스를 로드했는지
    private bool bLoadScene;

    // CI 씬의 오브젝트가 모두 깨어나면 로드 완료
    void Awake()
    {
        bLoadScene = true;
        cTa = GetComponent<TweenAlpha>();
    }

    IEnumerator Start()
    {
        while (!bLoadScene)
            yield return null;

        cTa.PlayForward();

        // Moves on at 95 percent of the tween instead of its exact end.
        while (cTa.tweenFactor < 0.95f)
            yield return null;

        // Loaded by name, so the scene must be listed in build settings under this exact name.
        SceneManager.LoadScene("0_Intro");
    }
}
