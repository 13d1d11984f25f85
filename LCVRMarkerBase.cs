/*
 * Turns a renderer into a gaze target that fires an event after it has been looked at long enough.
 * While the object is rendered, each camera except the editor's scene and preview cameras tests
 * whether the object's position lies within radius of the camera's forward line, and sets
 * inRadius. Update runs a three-state machine: IDLE adds frame time while inRadius is set and then
 * clears it, SELECTED invokes onSelected once, and FINISHED waits until Restart has been
 * requested.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LCVRMarkerBase : MonoBehaviour {
    private float elapsedTime;
    private bool inRadius;
    [SerializeField]
    [Range(0.0f, 10.0f)]
    private float lookingTime = 1.6f;
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float waitingTime = 0.2f;
    [SerializeField]
    private float radius = 1.0f;
    [SerializeField]
    [Range(0.001f, 2000.0f)]
    private float farDistance = 50.0f;
    [SerializeField]
    private UnityEvent onSelected;
    private enum STATE {
        IDLE,
        SELECTED,
        FINISHED,
    }
    private STATE state;
    private bool reqRestart;

    /// <summary>
    /// Gauge fill from 0 to 1, held at 1 through the waiting time. Example: 0.8 s elapsed with a
    /// lookingTime of 1.6 gives 0.5, and a lookingTime of 0 gives 1 at once.
    /// </summary>
    protected float NormalizedElapsedTime {
        get {
            return lookingTime > 0.0f ? Mathf.Min(elapsedTime / lookingTime, 1.0f) : 1.0f;
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(this.transform.position, this.radius);
    }
    protected virtual void OnWillRenderObject() {
        var camera = Camera.current;
        if (camera != null && camera.transform != null &&
            !this.inRadius && camera.name != "SceneCamera" && camera.name != "Preview Camera") {
            var distance = LCVRMath.CalcDistancePointAndLine(this.transform.position,
                camera.transform.position, camera.transform.position + camera.transform.forward * this.farDistance);
            // Once the flag is true, later cameras in the same frame skip the test, so one camera
            // looking at the marker is enough.
            this.inRadius = distance < this.radius;
        }
    }
    public void AddListenerToOnSelected(UnityAction call) {
        this.onSelected.AddListener(call);
    }
    public void RemoveListenerFromOnSelected(UnityAction call) {
        this.onSelected.RemoveListener(call);
    }
    private void execIdle() {
        if (this.inRadius) {
                this.elapsedTime += Time.deltaTime;
                if (this.elapsedTime >= this.lookingTime + this.waitingTime) {
                    this.state = STATE.SELECTED;
                }
                // Clearing the flag each frame means every frame needs a fresh render hit, and a
                // frame without one resets the timer. With the defaults, selection comes after 1.8
                // s of steady gaze.
                this.inRadius = false;
            }
        else {
            this.elapsedTime = 0.0f;
        }
    }
    private void execSelected() {
        if (this.onSelected != null) {
            this.onSelected.Invoke();
        }
        // elapsedTime is not reset here, so the gauge stays full until a restart.
        state = STATE.FINISHED;
    }
    private void execFinished() {
        if (this.reqRestart) {
            this.doRestart();
            this.reqRestart = false;
        }
    }
    private void doRestart() {
        elapsedTime = 0.0f;
        inRadius = false;
        state = STATE.IDLE;
    }
    /// <summary>
    /// This only records a request. The reset happens in a later Update, and only once the marker
    /// has reached FINISHED.
    /// </summary>
    public void Restart() {
        this.reqRestart = true;
    }
    protected virtual void Update() {
        switch (this.state) {
            case STATE.IDLE:
                this.execIdle();
                break;
            case STATE.SELECTED:
                this.execSelected();
                break;
            case STATE.FINISHED:
                this.execFinished();
                break;
            default:
                break;
        }
    }
    protected virtual void Start() {
    }
    protected virtual void Awake() {
    }
}
