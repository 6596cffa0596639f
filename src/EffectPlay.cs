/*
 * Spawns a named effect prefab from Resources under a parent, adds an EffectPlay to it and puts
 * every child renderer on one render queue. A positive lifetime schedules the object's own
 * destruction, and on destruction its renderers' materials are destroyed with it.
 */
using UnityEngine;

public class EffectPlay : MonoBehaviour {

    public static EffectPlay PlayEffect(string name, float time, Transform parent, Vector3 pos, Vector3 scale = default(Vector3), int renderQueue = 3000) {
        GameObject go = GameObject.Instantiate(Resources.Load("Game/effect/" + name) as GameObject, parent);
        go.transform.localScale = scale;
        go.transform.localPosition = pos;
        EffectPlay effectPlay = go.AddComponent<EffectPlay>();

        // A time of zero or less leaves the effect alive until Destroy is called.
        effectPlay.Init(time);

        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0, length = renderers.Length; i < length; i++) {
            // Reading material gives each renderer its own material instance, so the queue change
            // leaves the shared asset alone.
            renderers[i].material.renderQueue = renderQueue;
        }

        return effectPlay;
    }

    private void Init(float time) {
        if (time > 0) {
            Invoke("Destroy", time);
        }
    }

    public void Destroy(int delay = 0) {
        if (delay > 0) {
            Invoke("Destroy", delay);
        }
        else {
            GameObject.Destroy(gameObject);
        }
    }


    public void Destroy() {
        GameObject.Destroy(gameObject);
    }

    void OnDestroy() {
        // The material copies made in PlayEffect go with the effect.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0, length = renderers.Length; i < length; i++) {
            GameObject.Destroy(renderers[i].material);
        }
    }
}
