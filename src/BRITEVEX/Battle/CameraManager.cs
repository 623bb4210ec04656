/*
 * Keeps a singleton camera that follows the hero once BattleManager's SpawnPlayer event supplies
 * the target, and only while the battle is playing. Each LateUpdate it eases toward the hero by
 * smoothing times frame time, then clamps x to the range set with SetClampX, clamps y to 0 to 0.51
 * and fixes z at -10. It also switches the XFrameManager effect on and off.
 */
using UnityEngine;
using XFrameEffect;
namespace BRITEVEX.Battle
{
    public class CameraManager : MonoBehaviour
    {
        public static CameraManager ins;
        private Transform target;
        public float smoothing;
        private Vector3 offset;
        [SerializeField]
        private XFrameManager xFrame;
        void Awake()
        {
            ins = this;
            var cam = GetComponent<Camera>();
            // Screens wider than 2:1 get an orthographic size of 3.
            if (cam.aspect > 2)
            {
                cam.orthographicSize = 3f;
            }
        }
        void Start()
        {
            BattleManager.ins.SpawnPlayer.AddListener(FindPlayer);
        }
        public void FixArena()
        {
            // Each call adds another listener; FindPlayer only sets fields, so repeated runs per
            // spawn give the same result.
            BattleManager.ins.SpawnPlayer.AddListener(FindPlayer);
        }
        private float minX, maxX;
        void LateUpdate()
        {
            if (target == null || !BattleManager.ins.isPlay)
                return;
            Vector3 targetPosCamera = target.position + offset;
            transform.position = Vector3.Lerp(transform.position, targetPosCamera, smoothing * Time.deltaTime);
            // Until SetClampX runs, both bounds are 0, which pins x at 0.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), Mathf.Clamp(transform.position.y, 0f, 0.51f), -10f);
        }
        private void FindPlayer()
        {
            target = BattleManager.ins.heroPlayer.transform;
            offset = Vector3.zero;
            Debug.Log("Find Playerbobbobbob");
        }
        public void SetClampX(float minX, float maxX)
        {
            this.minX = minX;
            this.maxX = maxX;
        }
        public void OffXFrame()
        {
            xFrame.enabled = false;
        }
        public void OnXFrame()
        {
            xFrame.enabled = true;
        }
    }
}
