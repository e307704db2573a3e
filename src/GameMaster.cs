/*
 * Drives every scene that carries it. On the start menu it seeds first-run save values in
 * PlayerPrefs, and on the settings menu it shows the sound and auto-lock toggles. In the main
 * scene it builds a tile map with a wall border and random obstacles, places the player and
 * enemies on free cells, then runs waves. Static fields such as enemyCanMove, nowEnemyNum and
 * roundsNum are state that other scripts read and write; HPControl lowers nowEnemyNum on each
 * enemy death, and Update starts the next wave once it reaches zero. The remaining public methods
 * are UI button handlers for scene changes, pause, help text, the lose screen and saved settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMaster : MonoBehaviour
{
    public GameObject onPauseMenu, onLoseMenu;
    public GameObject drawMarkerCanva, numTextCanva, unatkableBuff;
    public Text helperTextShower, loseMenuADText;
    public Image sfxToggleImg, autoLockToggleImg;
    /// <summary>
    /// Indexes 0 and 1 are the sound sprites for unmuted and muted, and 2 and 3 the auto-lock
    /// sprites for on and off; Start and both toggle handlers depend on this order.
    /// </summary>
    public Sprite[] usingSprLists;

    /// <summary>
    /// Static, so it survives scene loads; OnBackToMenu and OnRestartRound set it back to true, and
    /// Start in Main sets it true again.
    /// </summary>
    public static bool enemyCanMove;
    public static GameObject playerGameobj;
    /// <summary>
    /// nowEnemyNum counts live enemies: EnemiesSpawn raises it and HPControl lowers it when an
    /// enemy dies.
    /// </summary>
    public static int maxEnemyNum, nowEnemyNum;
    public static int killedEnemiesNum, roundsNum;
    /// <summary>
    /// Captured on entering Main so that OnLoseRound can report only this run's gains.
    /// </summary>
    private int beforePlyExp, beforePlyLV, beforePlyCoins;

    /// <summary>
    /// Parallel to enemiesGO: entry i is the base max HP or attack for prefab i, so these arrays
    /// need at least as many entries as enemiesGO.
    /// </summary>
    public float[] enemyMaxHP;
    public float[] enemyAtk;
    public GameObject[] mapWallsGO;
    public GameObject[] mapBgGO;
    public GameObject[] mapObjsGO;
    public GameObject[] enemiesGO;
    /// <summary>
    /// mapObjsP[j] is the exclusive upper bound of the roll for slot j in InitMapObjs; larger
    /// values make each placement less likely.
    /// </summary>
    public int[] mapObjsP;
    public int mapMaxSizX, mapMaxSizY;
    private Transform mapHolder;
    /// <summary>
    /// Cells holding a wall or an obstacle; GetRandPosition checks only mapObjsData.
    /// </summary>
    private List<Vector2> mapWallsData = new List<Vector2>(), mapObjsData = new List<Vector2>();

    //帮助界面文字
    private string helperTextSel1 = "你好，欢迎来到Crek Crak的世界，在这里，你将通过操作一个绿大头的方式，来探索整个奇幻世界。\n首先，想要瞄准一个敌人，你需要轻击在屏幕上的任何一位敌人，当你看到敌人的脚底下有个三角形时，就说明已经自动锁定了。屏幕左边的摇杆是用来移动的，屏幕右边的攻击和瞄准按键，是分别用来发射子弹和瞄准最近敌人（快速锁定）的。\n注意了！每一次生成的敌人数量都会随着波数增加，看你能坚持到第几波！每一波结束后，你将会拥有6秒的无敌时间。\n当你吃下过多加速球或者攻击球时，游戏会自动转化为经验值。同时，每当你杀死一个小怪，它会给予一定量的经验值以及金币，金币与经验值之间是可以互相转化的：1 金币 = 3 Exp。每当你升了一级，你的最大生命及攻击值将会增加一定的数值。";
    private string helperTextSel2 = "目前游戏正处于开发阶段，如果你有什么好的点子，请联系我。\n官方玩家讨论群：123456789\n我的邮箱:contact@gamedev.example\n我将会不定时地回复，谢谢！";
    private string helperTextSel3 = "技能：\n（所有的技能按键都位于屏幕右下角，围绕于普通攻击按键旁边。）\n命运刹印：会朝敌人方向发射一个大蓝球，吸收所有碰到的子弹伤害，并尺寸逐渐减小，当碰到墙壁或者是吸收了过多子弹，又或者是已经过了8秒时，将会将所吸收到的所有伤害平分到一个固定范围内的敌人头上，威力可大可小，作为一个主角的护盾也是不错的选择。(CD:20秒;初始威力:60)";
    
    //游戏开始自动载入层级的生成等
    private void Start()
    {
        // HasKey on plyExp serves as the first-run test; the keys written here are the ones the
        // other scenes read with GetInt.
        if (SceneManager.GetActiveScene().name == "StartMenu" && !PlayerPrefs.HasKey("plyExp"))  //第一次登录游戏时装入初始化信号
        {
            PlayerPrefs.SetInt("plyExp", 0);
            PlayerPrefs.SetInt("plyLv", 1);
            PlayerPrefs.SetInt("plyCoins", 0);
            PlayerPrefs.SetInt("settingSfxMuted", 0);
            PlayerPrefs.SetInt("settingAutoLock", 1);
            PlayerPrefs.SetInt("infoMaxRounds", 0);
        }

        if (SceneManager.GetActiveScene().name == "Main")
        {
            enemyCanMove = true;                //可开始游戏
            roundsNum = 0;                      //波数设置至0
            playerGameobj = GameObject.Find("Greenhead");   //寻找玩家
            nowEnemyNum = 0;                    //现在的敌人数
            maxEnemyNum = 3;                    //最大的敌人数
            killedEnemiesNum = 0;               //击杀敌人数=0
            beforePlyLV = PlayerPrefs.GetInt("plyLv");      //记录进入时的玩家等级
            beforePlyExp = PlayerPrefs.GetInt("plyExp");    //记录进入时的玩家经验
            beforePlyCoins = PlayerPrefs.GetInt("plyCoins");    //记录进入时的玩家硬币

            // The saved flag, 0 or 1, picks the unmuted or muted sprite.
            sfxToggleImg.sprite = usingSprLists[PlayerPrefs.GetInt("settingSfxMuted")];  //于游戏开始读取声音状态

            // These are the objects EnemiesSpawn clones, so each run restarts enemy stats from the
            // base arrays and drops the per-wave growth that Update applied.
            for(int i = 0; i < enemiesGO.Length; i++) //所有小怪血量初始化
            {
                enemiesGO[i].GetComponent<HPControl>().maxHP = enemyMaxHP[i];
                enemiesGO[i].GetComponent<HPControl>().hp = enemyMaxHP[i];
            }

            for(int i = 0; i < enemiesGO.Length; i++) //所有小怪伤害初始化
            {
                enemiesGO[i].GetComponent<EnemyAttackPublic>().attackNum = enemyAtk[i];
            }

            // The map and obstacles must exist before the player and enemies are placed, because
            // placement skips the cells recorded in mapObjsData.
            InitMap();  //初始化地图

            // Float Random.Range gives a fractional count; e.g. a 20×20 map gives 11.1 to 13.8,
            // and InitMapObjs then makes 11 to 13 placement attempts.
            float _mapObjsCount = Random.Range(mapMaxSizX*mapMaxSizY/36f, mapMaxSizX*mapMaxSizY/29f);  //生成地图时，其地图障碍物数量的范围
            InitMapObjs(_mapObjsCount); //初始化障碍物

            SetGreenheadPos();  //初始化玩家初始位置
            EnemiesSpawn();  //开局先会初始化小怪
        }

        if(SceneManager.GetActiveScene().name == "SettingsMenu")
        {
            // 3 minus the saved flag maps on (1) to sprite 2 and off (0) to sprite 3, matching
            // OnClickedAutoLockToggle.
            autoLockToggleImg.sprite = usingSprLists[3-PlayerPrefs.GetInt("settingAutoLock")]; //设置自动瞄准按键的状态
            sfxToggleImg.sprite = usingSprLists[PlayerPrefs.GetInt("settingSfxMuted")];  //于游戏开始读取声音状态
        }
    }

    /// <summary>
    /// Builds a mapMaxSizX × mapMaxSizY grid of background tiles, with a random wall on each border
    /// cell, and records each wall cell in mapWallsData.
    /// </summary>
    private void InitMap()  //初始化地图生成
    {
        // Every tile is parented here so that Update can remove the whole map through this one
        // object.
        mapHolder = new GameObject("Map").transform;  //创建结点，专门存储生成的地图。

        mapWallsData.Clear();  //移除地图墙壁的旧数据，以便重新添加和生成对应新地图大小的墙壁。
        // For a 20×20 map this makes 400 background tiles and 76 wall cells (4×20−4).
        for (int x = 0; x < mapMaxSizX; x++)
        {
            for (int y = 0; y < mapMaxSizY; y++)
            {
                if (x == 0 || y == 0 || x == mapMaxSizX - 1 || y == mapMaxSizY - 1)  //由于传入的参数高度和宽度都是地图边长的格子数，
                {                                       //所以要生成出和地图尺寸一样的地面，就需要让坐标值从 0 ~ 边长值，据此来判断：
                    int index0 = Random.Range(0, mapWallsGO.Length);  //随机从数据表中选取一种墙壁
                    GameObject wall = Instantiate(mapWallsGO[index0], new Vector3(x, y, 0), Quaternion.identity);  //生成墙壁
                    wall.transform.SetParent(mapHolder);  //调整对应生成后所在的结点为 mapHolder

                    int index1 = Random.Range(0, mapBgGO.Length); //同上面两行代码一样，不过这里是生成对应地图尺寸的背景底板。
                    GameObject bgObject = Instantiate(mapBgGO[index1], new Vector3(x, y, 0), Quaternion.identity);
                    bgObject.transform.SetParent(mapHolder);

                    mapWallsData.Add(new Vector2(x, y));  //将所生成的墙壁的坐标值添加进数据表中，供敌人检查是否碰撞墙壁。
                }
                else  //反之，那么坐标值就会是范围内的大小值，因此只需要生成对应地图尺寸的背景底板。
                {
                    int index = Random.Range(0, mapBgGO.Length);
                    GameObject bgObject = Instantiate(mapBgGO[index], new Vector3(x, y, 0), Quaternion.identity);
                    bgObject.transform.SetParent(mapHolder);
                }
            }
        }
    }

    /// <summary>
    /// Places obstacles on distinct cells at least two cells in from the border and records each
    /// one in mapObjsData, so that spawn placement avoids them.
    /// </summary>
    private void InitMapObjs(float l_mapObjsCount)  //l_mapObjsCount 是生成地图障碍物的数量
    {
        mapObjsData.Clear();  //初始化时，先把上一场的障碍物坐标数据给删掉，免得影响到这次的障碍物生成。
        List<Vector2> positionPool = new List<Vector2>();  //创造一个新表，之后用于存储障碍物生成位置坐标的数据。
        // For a 20×20 map, i and j run from 2 to 17, giving 256 candidate cells.
        for (int i = 2; i < mapMaxSizX - 2; i++)  //地图中央几个专门用于生成障碍物区域，为了留给玩家生活空间，因而不能太大，所以专门做一个表约束之。
        {
            for (int j = 2; j < mapMaxSizY - 2; j++)  //从边界的正数第二个格子开始
            {
                positionPool.Add(new Vector2(i, j));  //将所有可用于生成的位置坐标添加进去
            }
        }

        // With a start of 1 and a float bound, the loop makes ceil(count)−1 attempts, e.g. 5 for a
        // count of 6 or 12 for 12.5.
        for (int i = 1; i < l_mapObjsCount; i++)  //循环体，需要生成多少个障碍物就循环多少次。
        {
            int tempRandIndex = Random.Range(0, positionPool.Count);  //从对话池子中随机选一个位置

            for (int j = 0; j < mapObjsGO.Length; j++)  //从障碍物表中随机选一个障碍物来生成。
            {
                // Slot j rolls 0..mapObjsP[j]−1, and the roll, not j, becomes the prefab index.
                // With 3 prefabs and mapObjsP[j] = 10, only rolls 0–2 succeed: a 3 in 10 chance
                // per slot.
                int objRecord = Random.Range(0, mapObjsP[j]);  //每一个音障碍物都有一个独立的生成数值范围，

                if (objRecord <= mapObjsGO.Length - 1)  //但我们需要特定设定这个范围的障碍物属于高概率的地图障碍物
                {  //一个小轮盘，每转动一次就会抽查一个障碍物。
                    Instantiate(mapObjsGO[objRecord], positionPool[tempRandIndex], Quaternion.identity).transform.SetParent(mapHolder);  //生成
                    mapObjsData.Add(positionPool[tempRandIndex]);  //将障碍物的坐标添加进障碍物的数据库中
                    positionPool.RemoveAt(tempRandIndex);  //从对话池子中移除该被选中的位置。
                    // If every slot fails, nothing is placed and the cell stays in the pool;
                    // removing a used cell keeps two obstacles from sharing it.
                    break;  //跳出循环体，并重新选择新的位置。
                }
            }
        }
    }

    //下面两个函数用来生成玩家和敌人，基于障碍物数据库来位移运动同时不会撞到墙壁和障碍物
    private Vector2 GetRandPosition()
    {
        int _posX, _posY;
        Vector2 _selfpos;
        int ifPosObjCollided;
        do
        {
            // Int Range excludes the upper bound, so x runs from 1 to mapMaxSizX−2, inside the
            // walls. Obstacle cells are rejected and the draw repeats; other units are not
            // checked, so the player and enemies can share a cell.
            _posX = Random.Range(1, mapMaxSizX - 1);
            _posY = Random.Range(1, mapMaxSizY - 1);
            _selfpos = new Vector2(_posX, _posY);

            ifPosObjCollided = 0;

            for (int i = 0; i < mapObjsData.Count; i++)  //检查是否碰撞其他物体
            {
                if (_selfpos == mapObjsData[i])
                {
                    ifPosObjCollided++;
                }
            }
        }
        while (!(ifPosObjCollided == 0));  //若为0，即不是障碍物的位置时，则跳出循环体，并传递数据。
        return _selfpos;
    }

    private void EnemiesSpawn()
    {
        // Spawns maxEnemyNum enemies, each a random prefab on a free cell, and counts each one
        // into nowEnemyNum; Update calls this 4 seconds after a wave is cleared.
        for (int i = 0; i < maxEnemyNum; i++)
        {
            int index = Random.Range(0, enemiesGO.Length);  //随机选一个单位生成

            Vector2 _tempVal = GetRandPosition();  //向子程序获得返回值
            Instantiate(enemiesGO[index], new Vector3(_tempVal.x, _tempVal.y, 0), Quaternion.identity);  //生成

            nowEnemyNum += 1;
        }
    }

    /// <summary>
    /// Moves the existing player object found in Start; no new player is created.
    /// </summary>
    private void SetGreenheadPos()
    {
        Vector2 _tempVal = GetRandPosition();  //向子程序获得返回值
        Vector3 position = new Vector3(_tempVal.x, _tempVal.y, 0);
        playerGameobj.transform.position = position;  //放置Greenhead单位
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Main")
        {
            if (Input.GetMouseButtonDown(0))  //在游戏中按下鼠标左键来瞄准敌人时
            {
                // A ray with zero direction acts as a point test at the clicked world position and
                // returns a collider there, if any.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)  //当按到物体时
                {
                    GameObject clickedGameobj = hit.collider.gameObject;

                    // The old marker is replaced only when the click lands on a valid target, so
                    // clicks elsewhere keep the current aim.
                    if (MarkerShow.markerSelf != null && (clickedGameobj.tag == "Enemy" || clickedGameobj.tag == "PhysObjs"))  //若已有瞄准的敌人，则先破坏旧的瞄准标志
                    {
                        Destroy(MarkerShow.markerSelf);
                    }

                    if (clickedGameobj.tag == "Enemy" || clickedGameobj.tag == "PhysObjs")  //当成功装在新的瞄准敌人时，成功生成新的瞄准标志
                    {
                        GameObject showMarker = Instantiate(drawMarkerCanva, Vector2.zero, Quaternion.identity);
                        showMarker.GetComponent<MarkerShow>().ShowMarker(clickedGameobj);
                    }
                }
            }

            if (nowEnemyNum == 0) //如果当前地图上的敌人为0时，那么就开始准备好进入下一回合
            {
                if (!IsInvoking("EnemiesSpawn"))  //...当然前提是这个下一回合不会在4秒内生成新的小怪
                {
                    // While this Invoke is pending, nowEnemyNum stays 0. The IsInvoking test is
                    // what limits this block to once per cleared wave; without it roundsNum would
                    // rise every frame.
                    Invoke("EnemiesSpawn", 4);

                    roundsNum += 1;

                    //----------------------------------------------------
                    // Map Init

                    if (roundsNum % 5 == 0 && roundsNum <= 55)  //每五把就会增大原地图大小
                    {
                        // The test passes on waves 5, 10, …, 55, eleven times in all, so each side
                        // grows by at most 22 cells.
                        mapMaxSizX += 2;
                        mapMaxSizY += 2;

                        for (int i = 0; i < mapHolder.transform.childCount; i++) //摧毁对应结点下的底板和墙壁，好让新生成的更大底板显示。
                        {
                            Destroy(mapHolder.transform.GetChild(i).gameObject);
                        }

                        Destroy(mapHolder.gameObject);  //破坏旧地图的结点

                        // Destroy takes effect at the end of the frame, so the new Map object can
                        // be built now; InitMap and InitMapObjs clear their own coordinate lists.
                        InitMap();  //初始化新的底板地图

                        // Here the count is fixed, e.g. wave 10 gives 11 and so 10 placement
                        // attempts.
                        float _mapObjsCount = roundsNum + 1;  //生成地图时，其地图障碍物数量的范围
                        InitMapObjs(_mapObjsCount);  //初始化新的障碍物地图

                        // The player is placed again so that it is not left on a new obstacle
                        // cell.
                        SetGreenheadPos();  //把主角放到地图的初始位置
                    }
                    //----------------------------------------------------

                    //提示玩家下一波开始了
                    GameObject showAtkNext = Instantiate(numTextCanva, playerGameobj.transform.position, Quaternion.identity);
                    showAtkNext.GetComponent<NumTextShow>().ShowUINumText("下一波攻击", "ff3506", 34, 0.7f);

                    for (int i = 0; i < enemiesGO.Length; i++)  //生成新怪之后，所有小怪的生命值都增加一定的范围。
                    {
                        HPControl _tempHPC = enemiesGO[i].GetComponent<HPControl>();
                        // Int Range(5, 9) yields 5 to 8, so each prefab gets its own factor of
                        // 1.05 to 1.08; e.g. maxHP 100 at 1.07 becomes 107 with the fraction
                        // truncated, and hp is set to match.
                        float _tempFloat = Random.Range(5, 9) / 100f + 1;
                        int _tempNum = (int)(_tempHPC.maxHP * _tempFloat);
                        _tempHPC.maxHP = _tempNum;
                        _tempHPC.hp = _tempNum;
                    }

                    // One factor of 1.08 to 1.17 is shared by all prefabs; the int cast truncates,
                    // so an attack of 5 at 1.08 gives 5.4 and stays 5.
                    float _tempFloat1 = Random.Range(8, 18) / 100f + 1;
                    for (int i = 0; i < enemiesGO.Length; i++)  //生成新怪之后，所有小怪的攻击值都增加一定的范围。
                    {
                        EnemyAttackPublic _tempEAP = enemiesGO[i].GetComponent<EnemyAttackPublic>();
                        int _tempNum = (int)(_tempEAP.attackNum * _tempFloat1);
                        _tempEAP.attackNum = _tempNum;
                    }

                    HPControl plyHPC = playerGameobj.GetComponent<HPControl>();
                    if (plyHPC.hp < plyHPC.maxHP)  //如果玩家的生命值没满，那么按照玩家的HealAmount参数进行比例恢复（可能溢出）
                    {
                        // When the missing HP is at least level times healAmount, that full amount
                        // is healed; otherwise only the gap to maxHP is healed.
                        if (plyHPC.maxHP - plyHPC.hp >= (int)(PlayerPrefs.GetInt("plyLv") * plyHPC.healAmount))  //如果所剩生命不足则规定，那么就会回复满
                        {
                            // Example: level 3 and healAmount 10 give 30, so a player missing 50
                            // HP heals 30 and one missing 20 heals 20. OnBeingHealed adds without
                            // a cap, so this check is what keeps hp at or below maxHP.
                            plyHPC.OnBeingHealed((int)(PlayerPrefs.GetInt("plyLv") * plyHPC.healAmount));
                        }
                        else
                        {
                            float _tempFloat2 = plyHPC.maxHP - plyHPC.hp;  //以防万一溢出了玩家的最大血量，用此术来直接回复玩家满血。
                            plyHPC.OnBeingHealed(_tempFloat2);
                        }
                    }

                    plyHPC.isAttackable = false;  //废除主角的可攻击性，以供无敌帧。
                    unatkableBuff.SetActive(true);  //开启无敌帧的图标显示
                    // Counted from the wave clear, so it covers about the first 6 seconds after
                    // the 4-second spawn delay.
                    Invoke("OnMakingPlyAttackable", 10);  //10秒的无敌帧，以便于玩家遗留下来的敌人被杀死。

                    // Int Range(0, 2) yields 0 or 1, so the next wave has the same size or one
                    // more enemy.
                    maxEnemyNum += Random.Range(0, 2);  //在当前需要生成的地图敌人数增加几个（生存难度）
                }
            }
        }
    }

    /// <summary>
    /// Reached only through the Invoke in Update; it also hides the buff icon.
    /// </summary>
    private void OnMakingPlyAttackable()  //恢复玩家被攻击性状态
    {
        HPControl plyHPC = playerGameobj.GetComponent<HPControl>();
        unatkableBuff.SetActive(false);  //关闭无敌帧的图标显示
        plyHPC.isAttackable = true;
    }

    //开始游戏
    public void StartGame()
    {
        SceneManager.LoadScene("Main");
    }

    //退出游戏
    public void EndGame()
    {
        Application.Quit();
    }

    //打开菜单暂停游戏按键
    public void OnPause()
    {
        onPauseMenu.SetActive(true);

        // Only scripts that read enemyCanMove stop; Time.timeScale is not changed here.
        enemyCanMove = false;
    }

    //关闭菜单恢复游戏按键
    public void OnResume()
    {
        onPauseMenu.SetActive(false);

        enemyCanMove = true;
    }

    //关闭传入的菜单界面
    public void OnClosingMenu(GameObject _menugo)
    {
        _menugo.SetActive(false);
    }

    //开启传入的菜单界面
    public void OnOpeningMenu(GameObject _menugo)
    {
        _menugo.SetActive(true);
    }

    //返回初始菜单界面
    public void OnBackToMenu()
    {
        // The static flag outlives the scene load, so it is reset here in case the menu was
        // reached from a paused or lost game.
        enemyCanMove = true;
        SceneManager.LoadScene("StartMenu");
    }

    //前往帮助菜单界面
    public void OnHelperMenu()
    {
        SceneManager.LoadScene("HelperMenu");
    }

    //点击帮助菜单界面的选择框时
    public void OnHelperSelected(int _selection)
    {
        switch (_selection)  //改变帮助内容
        {
            case 1:
                helperTextShower.text = helperTextSel1;  //一参数
                break;

            case 2:
                helperTextShower.text = helperTextSel2;  //二参数
                break;

            case 3:
                helperTextShower.text = helperTextSel3;  //三参数
                break;

            default:
                // Any selection other than 1 to 3 empties the text.
                helperTextShower.text = "";
                break;
        }
    }

    //当玩家死亡时
    public void OnLoseRound()
    {
        enemyCanMove = false;
        onLoseMenu.SetActive(true);
        // Differences against the values captured in Start give this run's level and exp gains.
        int plyLVUped = PlayerPrefs.GetInt("plyLv") - beforePlyLV;
        int plyEXPGained = PlayerPrefs.GetInt("plyExp") - beforePlyExp;
        loseMenuADText.text = "你共击杀了 " + killedEnemiesNum + " 个敌人\n" +
            "你共挺过了 " + roundsNum + " 波攻击\n" +
            "你共升级了 " + plyLVUped + " 级  你共获得了 " + plyEXPGained + " 点经验值";
        // On a new record the stored maximum is updated and a red headline is prepended; otherwise
        // the standing record is prepended. Either way the run stats come last.
        if (roundsNum > PlayerPrefs.GetInt("infoMaxRounds"))
        {
            PlayerPrefs.SetInt("infoMaxRounds", roundsNum);
            loseMenuADText.text = "<color=#ff0000>新纪录！目前最多挺过了 " + roundsNum + " 波攻击！</color>" + "\n" + loseMenuADText.text;
        }
        else
        {
            loseMenuADText.text = "目前最多挺过了 " + PlayerPrefs.GetInt("infoMaxRounds") + " 波攻击，加油！" + "\n" + loseMenuADText.text;
        }
    }

    //当玩家死亡后再次尝试游戏时
    public void OnRestartRound()
    {
        // Loading Main runs Start again, which resets the wave, kill and enemy counters.
        enemyCanMove = true;
        onLoseMenu.SetActive(false);
        SceneManager.LoadScene("Main");
    }

    //进入设置菜单界面
    public void OnSettingsMenu()
    {
        SceneManager.LoadScene("SettingsMenu");
    }

    //删除玩家登录后的存档经验和等级等
    public void OnDeletingSlot()
    {
        // Resets progress to the values first launch writes and leaves the settings and the round
        // record unchanged.
        PlayerPrefs.SetInt("plyExp", 0);
        PlayerPrefs.SetInt("plyLv", 1);
        PlayerPrefs.SetInt("plyCoins", 0);
    }

    //删除玩家登录后的记录
    public void OnDeletingRecord()
    {
        PlayerPrefs.SetInt("infoMaxRounds", 0);
    }

    //点击快速锁定按键时
    public void OnQuickAim()
    {
        // GetClosestEnemy indexes into the list of Enemy-tagged objects, so at least one must
        // exist; the auto-lock caller in GreenheadShoot checks the count first.
        GameObject _tempclosestEn = playerGameobj.GetComponent<GreenheadShoot>().GetClosestEnemy();  //获取最近的敌人信息

        if (MarkerShow.markerSelf != null && _tempclosestEn.tag == "Enemy")  //若已有瞄准的敌人，则先破坏旧的瞄准标志
        {
            Destroy(MarkerShow.markerSelf);
        }

        if (_tempclosestEn.tag == "Enemy")  //当成功装在新的瞄准敌人时，成功生成新的瞄准标志
        {
            GameObject showMarker = Instantiate(drawMarkerCanva, Vector2.zero, Quaternion.identity);
            showMarker.GetComponent<MarkerShow>().ShowMarker(_tempclosestEn);
        }
    }

    //点击声音按钮，控制SFXs的启用
    public void OnClickedSfxToggle()
    {
        // Flips the saved flag and shows sprite 0 or 1 to match, the same mapping Start uses.
        if (PlayerPrefs.GetInt("settingSfxMuted") == 0)
        {
            PlayerPrefs.SetInt("settingSfxMuted", 1);
            sfxToggleImg.sprite = usingSprLists[1];
        }
        else
        {
            PlayerPrefs.SetInt("settingSfxMuted", 0);
            sfxToggleImg.sprite = usingSprLists[0];
        }
    }

    //点击准星按钮，控制自动瞄准的启用
    public void OnClickedAutoLockToggle()
    {
        // On shows sprite 2 and off shows sprite 3, the same result as 3 minus the flag in Start.
        if (PlayerPrefs.GetInt("settingAutoLock") == 0)
        {
            PlayerPrefs.SetInt("settingAutoLock", 1);
            autoLockToggleImg.sprite = usingSprLists[2];
        }
        else
        {
            PlayerPrefs.SetInt("settingAutoLock", 0);
            autoLockToggleImg.sprite = usingSprLists[3];
        }
    }
}
