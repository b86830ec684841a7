/*
 * Drives a two-wheeled car whose wheel torques are set from power values and applied in
 * FixedUpdate only while the car is running (state 1). Each frame Update derives left, center and
 * right line-sensor values from the two AICameraCheck probes, then pushes wheel torque, sensor and
 * gray-probe readings to whichever callbacks are registered. StartFMoveCar and StopCar switch the
 * Rigidbody between physics and kinematic. A mouse release over this car selects it, stops it and
 * lets the user drag it over the track and turn or lift it with the arrow keys, unless PltManager
 * reports a run.
 */
using System;
using UnityEngine;

public class RouteCar : MonoBehaviour
{
    public WheelCollider LeftWheelCollider;
    public WheelCollider RightWheelCollider;
    public AICameraCheck LeftCCheck;
    public AICameraCheck RightCCheck;
    public GameObject AICheckLine;
    public GrayCheck[] GrayCheckArry;
    public ForwardCheck[] ForwardCheckArry;
    /// <summary>
    /// 车轮前方探测器长度，长度是从小车引擎开始，这里的长度不算从车子中心位置开始的距离，这个距离是在引擎的距离上加2.56米（取决于车型，这里是jackson）
    /// </summary>
    public float FDis = 5f;
    /// <summary>
    /// 灰度探测器长度，长度是从小车引擎开始，这里的长度不算从车子中心位置开始的距离，这个距离是在引擎的距离上加2.56米（取决于车型，这里是jackson）
    /// </summary>
    public float GDis = 5f;
    public Transform L_MeshTr;
    public Transform R_MeshTr;
    public float RouteSpeed = 20;
    public float UpOrDownSpeed = 5;
    public Camera CarCamera;
    private int m_CarState = 0;
    private Rigidbody m_Rd;
    /// <summary>
    /// Recomputed at the start of every CalcAICamera call as the sum of both probe distances, so
    /// this initial value is not used in the scaling.
    /// </summary>
    private float m_CheckLength = 2.68f;
    private int m_Left;
    private int m_Right;
    private int m_Center;
    private RenderTexture m_RenderTex;
    private float m_LeftNowPower;
    private float m_RightNowPower;
    private Camera m_MainCamera;
    private Camera m_UICamera;

    /// <summary>
    /// Top of the 0..127 scale that left and right sensor values are mapped onto.
    /// </summary>
    private int m_MaxScaleInt = 127;
    /// <summary>
    /// Five slots filled by GetGrayData from the first five GrayCheckArry entries, so that array
    /// needs at least five non-null probes; the same array instance is returned and refilled on
    /// each call.
    /// </summary>
    private int[] m_GrayData = new int[5];
    private Action<int[]> m_AICallBack;
    private Action<int[]> m_GrayCallBack;
    private Action<int[]> m_LRCallBack;
    private bool m_SelectCar = false;
    private bool m_IsRunning = false;
    private Action<int, string, bool> m_ReceiveScoreCallBack;
    private Action<int> m_SelectModelCallBack;

    private RaycastHit carHit;
    private RaycastHit trackHit;
    private Vector3 m_PressMousePos;
    private float m_lastHitPosY;

    private void Awake()
    {
        // Requires a Rigidbody on this object. It stays kinematic and gravity-free until
        // StartFMoveCar, so the car does not fall or drift while idle or being placed.
        m_Rd = gameObject.GetComponent<Rigidbody>();
        m_Rd.useGravity = false;
        m_Rd.isKinematic = true;
        // Pushes the inspector lengths into each probe, skipping empty array slots.
        for (var i = 0; i < ForwardCheckArry.Length; i++)
        {
            if (ForwardCheckArry[i] != null)
            {
                ForwardCheckArry[i].Dis = FDis;
            }
        }
        for (int i = 0; i < GrayCheckArry.Length; i++)
        {
            if (GrayCheckArry[i] != null)
            {
                GrayCheckArry[i].Dis = GDis;
            }
        }
    }

    /// <summary>
    /// 开启小车功能
    /// 前进 后退 左转 右转
    /// </summary>
    public void StartFMoveCar()
    {
        // Turns physics on and clears power, torque and brake so the car starts from rest; state 1
        // lets FixedUpdate apply torque and Update spin the wheel meshes.
        m_Rd.useGravity = true;
        m_Rd.isKinematic = false;
        m_LeftNowPower = 0;
        m_RightNowPower = 0;
        LeftWheelCollider.brakeTorque = 0;
        RightWheelCollider.brakeTorque = 0;
        RightWheelCollider.motorTorque = 0;
        LeftWheelCollider.motorTorque = 0;
        m_CarState = 1;
    }

    public void SetRdCenter(float x, float y, float z)
    {
        // Does nothing if called before Awake has fetched the Rigidbody.
        if (m_Rd == null)
        {
            return;
        }
        m_Rd.centerOfMass = new Vector3(x, y, z);
    }

    /// <summary>
    /// 停车
    /// </summary>
    public void StopCar()
    {
        m_Rd.useGravity = false;
        m_Rd.isKinematic = true;
        // Keeps the heading but zeroes pitch and roll so the stopped car sits upright; a brake
        // torque of 10 then holds the wheels.
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        m_LeftNowPower = 0;
        m_RightNowPower = 0;
        RightWheelCollider.motorTorque = 0;
        LeftWheelCollider.motorTorque = 0;
        LeftWheelCollider.brakeTorque = 10;
        RightWheelCollider.brakeTorque = 10;
        m_CarState = 0;
    }

    /// <summary>
    /// 小车状态 1 运行 0 停止
    /// </summary>
    public int CarState
    {
        get => m_CarState;
    }

    /// <summary>
    /// 获取相机渲染图
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <param name="d"></param>
    /// <returns></returns>
    public Texture CarCameraTex(int w = 256, int h = 256, int d = 24)
    {
        // Created once on first call; later calls return that same texture, ignoring any new size
        // or depth arguments.
        if (m_RenderTex == null)
        {
            m_RenderTex = new RenderTexture(w, h, d, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        }
        return m_RenderTex;
    }

    /// <summary>
    /// 释放掉图像内容
    /// </summary>
    public void ReleaseCameraTex()
    {
        if (m_RenderTex != null)
        {
            // The camera is detached before the texture is released and destroyed; the camera is
            // disabled even when there was no texture.
            CarCamera.targetTexture = null;
            m_RenderTex.Release();
            Destroy(m_RenderTex);
            m_RenderTex = null;
        }
        CarCamera.enabled = false;
    }

    /// <summary>
    /// 设置相机渲染图
    /// </summary>
    /// <param name="tex"></param>
    public void SetCarCameraTex(Texture tex)
    {
        // A non-null texture that is not a RenderTexture makes this cast throw
        // InvalidCastException.
        CarCamera.targetTexture = (RenderTexture)tex;
        CarCamera.enabled = true;
    }

    /// <summary>
    /// 设置主相机
    /// </summary>
    /// <param name="camera"></param>
    public void SetMainCamera(Camera camera)
    {
        m_MainCamera = camera;
    }

    /// <summary>
    /// 设置UI相机
    /// </summary>
    /// <param name="camera"></param>
    public void SetUICamera(Camera camera)
    {
        m_UICamera = camera;
    }


    public void SetSelectModelCallBack(Action<int> callback)
    {
        m_SelectModelCallBack = callback;
    }

    public void SetReceiveScore(Action<int, string, bool> callback)
    {
        m_ReceiveScoreCallBack = callback;
    }

    public void ReceiveScore(int score, string id, bool isSuccess = true, string desc = null)
    {
        if (m_ReceiveScoreCallBack != null)
        {
            // Passes score, id and success flag on; desc is not forwarded.
            m_ReceiveScoreCallBack(score, id, isSuccess);
        }
    }

    /// <summary>
    /// 增加小车动力
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public void AddCarPower(float left, float right)
    {
        // Replaces the stored power rather than adding to it; the value reaches the wheels at the
        // next FixedUpdate, and only while the car is running.
        m_LeftNowPower = left;
        m_RightNowPower = right;
    }

    public void AddCarLeftPower(float power)
    {
        m_LeftNowPower = power;
    }
    public void AddCarRightPower(float power)
    {
        m_RightNowPower = power;
    }

    /// <summary>
    /// 获取智能识别
    /// </summary>
    /// <returns></returns>
    public int[] GetAICameraData()
    {
        // Order is left, center, right, as last computed by CalcAICamera; a new array is built on
        // each call.
        return new int[] { m_Left, m_Center, m_Right };
    }

    /// <summary>
    /// 灰度传感器数据
    /// </summary>
    /// <returns></returns>
    public int[] GetGrayData()
    {
        for (int i = 0; i < m_GrayData.Length; i++)
        {
            m_GrayData[i] = GrayCheckArry[i].Hit ? 1 : 0;
        }
        return m_GrayData;
    }

    /// <summary>
    /// 获取摄像头观察的 物体数据
    /// </summary>
    /// <returns></returns>
    public string GetCameraForward()
    {
        string hitName = null;
        // When several probes report a hit, the last non-null name in array order wins; null if
        // none hit.
        for (int i = 0; i < ForwardCheckArry.Length; i++)
        {
            if (ForwardCheckArry[i] != null)
            {
                if (ForwardCheckArry[i].HitName != null)
                {
                    hitName = ForwardCheckArry[i].HitName;
                }
            }
        }
        return hitName;
    }

    /// <summary>
    /// 设置智能识别回调
    /// </summary>
    /// <param name="cameraCallBack"></param>
    public void SetAICameraCallBack(Action<int[]> cameraCallBack)
    {
        m_AICallBack = cameraCallBack;
    }

    /// <summary>
    /// 灰度摄像头回调
    /// </summary>
    public void SetGrayCallBack(Action<int[]> cameraCallBack)
    {
        m_GrayCallBack = cameraCallBack;
    }

    /// <summary>
    /// 设置摄像头回调
    /// </summary>
    /// <param name="cameraCallBack"></param>
    public void SetLeftAndRightCallBack(Action<int[]> cameraCallBack)
    {
        m_LRCallBack = cameraCallBack;
    }

    /// <summary>
    /// 返回左右轮动力
    /// </summary>
    /// <returns></returns>
    public int[] GetWheelData()
    {
        // Torques are truncated toward zero when cast to int.
        return new int[] { (int)LeftWheelCollider.motorTorque, (int)RightWheelCollider.motorTorque };
    }

    /// <summary>
    /// 计算ai识别位置
    /// </summary>
    public void CalcAICamera()
    {
        // The side with the smaller distance gets the larger value. Example: left 0.3 and right
        // 0.9 give a length of 1.2, right = floor(127 * 0.3 / 1.2) = 31, left = floor(127 * 0.9 /
        // 1.2) = 95, and center = 95 - 31 = 64.
        m_CheckLength = RightCCheck.GetDis + LeftCCheck.GetDis;
        if (RightCCheck.GetDis < 0.001f && LeftCCheck.GetDis < 0.001f)//右边找不到线
        {
            // With both distances near zero, both probes hitting reads as left 127 and right 0,
            // and anything else reads as all zeros; the center set here is replaced at the end of
            // the method.
            if (LeftCCheck.Hit && RightCCheck.Hit)
            {
                m_Left = m_MaxScaleInt;
                m_Right = 0;
                m_Center = m_MaxScaleInt;
            }
            else
            {
                m_Left = 0; m_Right = 0; m_Center = 0;
            }
        }
        else if (LeftCCheck.GetDis < 0.001f && RightCCheck.GetDis > 0.001f)//左边能找到线
        {
            m_Left = m_MaxScaleInt;
            // Here the length is about equal to the right distance, so right comes out near 0.
            // Example: left 0 and right 0.5 give floor(127 * 0 / 0.5) = 0.
            m_Right = Mathf.FloorToInt(m_MaxScaleInt * ((m_CheckLength - RightCCheck.GetDis) / m_CheckLength));
        }
        else if (LeftCCheck.GetDis > 0.001f && RightCCheck.GetDis < 0.001f)//右边找到线
        {
            m_Right = m_MaxScaleInt;
            m_Left = Mathf.FloorToInt(m_MaxScaleInt * ((m_CheckLength - LeftCCheck.GetDis) / m_CheckLength));
        }
        else //左右都找到线
        {
            m_Right = Mathf.FloorToInt(m_MaxScaleInt * ((m_CheckLength - RightCCheck.GetDis) / m_CheckLength));
            m_Left = Mathf.FloorToInt(m_MaxScaleInt * ((m_CheckLength - LeftCCheck.GetDis) / m_CheckLength));
        }
        // A probe reporting InHit forces its side to the full 127, overriding the distance-based
        // value.
        if (LeftCCheck.InHit)
        {
            m_Left = m_MaxScaleInt;
        }
        if (RightCCheck.InHit)
        {
            m_Right = m_MaxScaleInt;
        }
        // Center ranges from -127 to 127: positive when the left value is higher, negative when
        // the right value is higher.
        m_Center = m_Left - m_Right;
    }

    /// <summary>
    /// 设置ai识别位置
    /// </summary>
    /// <param name="depthx"></param>
    /// <param name="depthy"></param>
    /// <param name="depthz"></param>
    public void SetAICheckDepth(float depthx, float depthy, float depthz)
    {
        // Places the probes mirrored across the car's local x axis; y is negated, so a positive
        // depthy lowers them.
        LeftCCheck.transform.localPosition = new Vector3(-depthx, -depthy, depthz);
        RightCCheck.transform.localPosition = new Vector3(depthx, -depthy, depthz);
    }

    private void Update()
    {
        // Sensor values are recomputed and every registered callback fires on each frame, whether
        // the car is running or stopped.
        CalcAICamera();
        if (CarState == 1)
        {

            // Converts rpm into degrees for this frame. Example: 60 rpm at a deltaTime of 0.02
            // turns the mesh 60 / 60 * 360 * 0.02 = 7.2 degrees.
            L_MeshTr.Rotate(new Vector3(0, (-LeftWheelCollider.rpm) / 60f * 360 * Time.deltaTime, 0));
            R_MeshTr.Rotate(new Vector3(0, (-RightWheelCollider.rpm) / 60f * 360 * Time.deltaTime, 0));
        }
        if (m_LRCallBack != null)
        {
            m_LRCallBack(GetWheelData());
        }
        if (m_AICallBack != null)
        {
            m_AICallBack(GetAICameraData());
        }
        if (m_GrayCallBack != null)
        {
            m_GrayCallBack(GetGrayData());
        }

        // Mouse release toggles: a release over this car selects it, and the next release anywhere
        // drops it.
        if (Input.GetMouseButtonUp(0))
        {
            if (!m_SelectCar)
            {
                SelectCar();
            }
            else
            {
                m_SelectCar = false;
            }
        }
        // While selected, the car follows the mouse, arrows turn it by RouteSpeed degrees per
        // second and move it up or down by UpOrDownSpeed units per second.
        if (m_SelectCar)
        {
            MoveSelectCar(Input.mousePosition);
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                transform.Rotate(-Vector3.up * Time.deltaTime * RouteSpeed);
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                transform.Rotate(Vector3.up * Time.deltaTime * RouteSpeed);
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                transform.Translate(Vector3.up * Time.deltaTime * UpOrDownSpeed);
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                transform.Translate(Vector3.down * Time.deltaTime * UpOrDownSpeed);
            }
        }
    }

    private void MoveSelectCar(Vector3 mpos)
    {
        if (m_SelectCar)
        {
            // Reads Input.mousePosition directly rather than mpos. Uses the car's current camera
            // depth so the dragged point stays at the same distance from the camera; only x and z
            // follow the mouse.
            Vector3 mouseViewport = m_MainCamera.ScreenToViewportPoint(Input.mousePosition);
            Vector3 carViewport = m_MainCamera.WorldToViewportPoint(transform.position);

            Vector3 dragPos = new Vector3(mouseViewport.x, mouseViewport.y, carViewport.z);
            dragPos = m_MainCamera.ViewportToWorldPoint(dragPos);
            transform.position = new Vector3(dragPos.x, transform.position.y, dragPos.z);
            Ray r = m_MainCamera.ScreenPointToRay(Input.mousePosition);
            // Height snaps to the track under the mouse only when it differs by more than 0.1 from
            // the last snapped height, so arrow-key height changes persist while the track height
            // stays within that band.
            bool hitTrack = Physics.Raycast(r, out trackHit, 800, LayerMask.GetMask("checktrack"));
            if (hitTrack)
            {
                if (Mathf.Abs(m_lastHitPosY - trackHit.point.y) > 0.1f)
                {
                    transform.position = new Vector3(dragPos.x, trackHit.point.y, dragPos.z);
                    m_lastHitPosY = trackHit.point.y;
                }
            }
        }
    }

    private void SelectCar()
    {
        if (m_MainCamera == null)
        {
            Debug.LogError("没有设置 射线 camera");
            return;
        }
        if (m_SelectCar)
        {
            return;
        }
        Ray mouseRay = m_MainCamera.ScreenPointToRay(Input.mousePosition);
        // Raycasts up to 500 units on the "car" layer; only a hit on this very transform selects
        // this car.
        bool hitCar = Physics.Raycast(mouseRay, out carHit, 500, LayerMask.GetMask("car"));
        if (hitCar && carHit.transform == transform)
        {
            m_SelectCar = true;
        }
        if (m_SelectCar)
        {
            // While PltManager reports a run, selection is refused and the callback receives 0;
            // otherwise the car is stopped (kinematic, so dragging does not fight physics) and the
            // callback receives 1.
            if (PltManager.IsValid() && PltManager.I.IsRun)
            {
                if (m_SelectModelCallBack != null)
                {
                    m_SelectModelCallBack(0);
                }
                m_SelectCar = false;
                return;
            }
            m_PressMousePos = Input.mousePosition;
            StopCar();
            if (m_SelectModelCallBack != null)
            {
                m_SelectModelCallBack(1);
            }
        }
        Debug.DrawLine(mouseRay.origin, mouseRay.GetPoint(500), Color.green);
    }

    private void FixedUpdate()
    {
        // Torque is written in the physics step, and only while the car is running.
        if (CarState == 1)
        {
            LeftWheelCollider.motorTorque = m_LeftNowPower;
            RightWheelCollider.motorTorque = m_RightNowPower;
        }
    }
}
