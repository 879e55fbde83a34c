/*
 * Runs one level of a swipe-and-match block puzzle. It builds a grid of Block objects from the
 * parsed level model, takes swipes through a callback on each block, and drives the cascade of
 * swaps, falls and three-in-a-row removals until the board settles, then checks for a win or a
 * loss. Start calls Init, which reads saved counters and builds the grid; after the loading fade,
 * OnGameStarted either shows the rate prompt or starts AnimationMove. Each accepted swipe goes
 * OnStartCalc → SwitchBlocks → AnimationMove, which restarts itself while anything still falls or
 * matches. The static isInputAll flag gates swipes, and most methods share arrayObjects,
 * currentMove and the hint counters.
 */
using DG.Tweening;
using Fillwords.Utils.Model;
using BelreZa.Utils.GooglePlusOne;
using System;
using System.Collections;
using SwipeElements.Controllers;
using SwipeElements;
using Fillwords.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene component for a single level. Restart and the rewarded-hint flow rebuild the existing grid
/// in place, and WinClick tears it down and builds the next level in the same scene.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Init and cleared in MainClick just before the map scene loads.
    /// </summary>
    public static GameController instance;
    /// <summary>
    /// Static, so it keeps its value across scene loads. WinClick increments it, and Init logs it
    /// and saves it as lastOpenLevel.
    /// </summary>
    public static int numberLevel = 1; //Номер текущего уровня
    public static int maxLevel = 1;    //Максимальный номер уровня
    /// <summary>
    /// Checked by OnStartCalc before any swap. AnimationMove clears it at its start and sets it
    /// again only when a round ends with nothing left to fall or match; dialogs and pause also
    /// clear it.
    /// </summary>
    public static bool isInputAll = true; //Можно ли свайпать блоки

    [SerializeField] LoadingController loadingController;
    [SerializeField] BackgroundEffectsController backgroundEffectsController;

    /// <summary>
    /// Indexed by the integer value of Block.EBlockType in CreateBlocks, so the order of sprites
    /// must follow the enum order.
    /// </summary>
    [SerializeField] Sprite[] spritesBlocks;

    [SerializeField] Image imageBackground;
    [SerializeField] Transform gridObjects;
    [SerializeField] UIGameView gameView;                //UI
    [SerializeField] GameObject buyHint;
    [SerializeField] GameObject buttonRestartWin;
    [SerializeField] UIWin uiWin;
    [SerializeField] UILose uiLose;
    [SerializeField] UIRateUs uiRateUs;
    [SerializeField] UISettings uiSettings;
    [SerializeField] RectTransform uiWinPanel;
    [SerializeField] RectTransform uiLosePanel;
    [SerializeField] RectTransform uiRateUsPanel;
    [SerializeField] RectTransform uiSettingsPanel;
    [SerializeField] GameObject uiTutorialHint;
    [SerializeField] AnimationHeart uiTutorialHintAnimation;

    public static EBackType typeBackground;
    public enum EBackType
    {
        Jungle,
        Antarctica,
        Wilderness
    };

    private ResourceRequest request;

    /// <summary>
    /// 273 px is the 2.73-unit cell step used in CreateBlocks, at 100 pixels per unit.
    /// </summary>
    const float sizeRow = 273f;    //Размер блока для расчета позиции
    const float pixelPerUnit = 100f; //pixel per unit
    const float posBlocks =  -2.7f;   //Смещение для расположения сетки объектов
    const float placeBlocks = 0.65f; //Максимально доступная зона для блоков
    const float countBlocksForBorder = 1; //Количество блоков для формирования окошка для падения блоков
    /// <summary>
    /// Narrows the spacing between cells: 2.73 - 0.775 gives a 1.955-unit step, or 195.5 px in the
    /// grid-size calculation.
    /// </summary>
    float offsetObjects = -0.775f;       
    /// <summary>
    /// The array gets countLR extra columns on each side, so every level x coordinate (blocks and
    /// solution steps) is shifted right by countLR when it indexes arrayObjects.
    /// </summary>
    int countLR = 1; //Добавляемые блоки по бокам для формирования окошка для падения блоков

    /// <summary>
    /// Indexed [x, y] with y = 0 as the bottom row; Calculate moves blocks toward lower y.
    /// SwitchBlocks keeps arrayObjects[b.x, b.y] == b true for every block.
    /// </summary>
    Block[,] arrayObjects; //Массив блоков
    /// <summary>
    /// Set in CreateBlocks to width × height, which is one above the highest sorting order any
    /// block gets, so the finger draws on top.
    /// </summary>
    public int maxSorting;
    int currentMove = 0; //Текущее количество ходов
    Parcer.ModelJson modelLevel;
    Transform finger;

    /// <summary>
    /// Cleared by OnStartCalc when a move differs from the solution step at currentMove. Bought
    /// hints then stop appearing until a restart sets it back to true.
    /// </summary>
    bool isNeedHint = true; 
    bool isNeedRestartHint = false; //Можно ли показать подсказку после рестарта
    /// <summary>
    /// Number of solution steps paid for with videos. AnimationMove shows the finger while
    /// countByHint &gt; currentMove.
    /// </summary>
    int countByHint; //Сделано ходов по подсказке, теперь подсказка будет меняться после каждого хода игрока
    /// <summary>
    /// countRestarting starts at 0, and 0 &gt; -1 holds, so this restart threshold for the buy-hint
    /// button is met on the first attempt.
    /// </summary>
    int needRestartingForHint = -1; //Минимальное количество рестартов уровня пока не появится хитрая стрелка "Купить подсказку"
    int countRestarting; //Количество сделанных рестартов
    int needTutorialHint = 3; //Минимальное количество рестартов необходимых для первого показа подсказки
    /// <summary>
    /// Compared with the saved currentVideos, which Init resets once 24 hours have passed since
    /// lastTimeVideo.
    /// </summary>
    int maxVideosPerDay = 5; //Количество просмотра видео в день
    /// <summary>
    /// Set in Init when the level is high enough and at least a day has passed since lastRateUs;
    /// read only by OnGameStarted.
    /// </summary>
    bool isRateUs = false;
    /// <summary>
    /// Set by ActionBuyHint just before RestartButton, so that OffLightRestart skips the restart
    /// sound, restart counters, analytics and the interstitial for that restart.
    /// </summary>
    bool isHintRestart;
    /// <summary>
    /// True while the settings panel's open or close tween runs, so Escape does not call PauseClick
    /// again in that window.
    /// </summary>
    bool blockPause = false;
    int maxRateUs = 1;

    /// <summary>
    /// Init must run before the fade so the grid exists. Input stays off (Init clears isInputAll)
    /// until the AnimationMove started by OnGameStarted finishes.
    /// </summary>
    void Start()
    {
        GooglePlusOneButton.Instance.HideGooglePlusOneButton();
        Init();
        loadingController.FadeOutLoadingView(() =>
        {
            OnGameStarted(true);
        }, true);
    }

    /// <summary>
    /// firstRun is true only from Start; WinClick passes false. This keeps the rewarded-video
    /// handler subscribed once, which matches the single unsubscribe in OnDestroy.
    /// </summary>
    void OnGameStarted(bool firstRun)
    {
        // When the prompt is shown, AnimationMove is not started here. Each of the prompt's
        // buttons calls InputOn, which starts it.
        if (isRateUs && LoadSaveManager.GetInstance().isRateUs == 0) //Если пришло время показывать форму RateUs
        {
            isInputAll = false;
            //Анимация окошка
            uiRateUs.gameObject.SetActive(true);
            // Pop-in: scale from 0 to 1.1 over 0.2 s, then back to 1 over 0.1 s. IsWin, IsLose and
            // PauseClick use the same pattern.
            uiRateUsPanel.localScale = new Vector3(0f, 0f, 1f);
            uiRateUsPanel.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
                uiRateUsPanel.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
            });
        }
        else
        {
            // On a freshly built board nothing is flagged to move, so this round only settles: it
            // turns input on, shows tutorial or bought hints and runs the win/lose check.
            StartCoroutine(AnimationMove());
        }
        if (firstRun)
        {
            AdsSDK.ads.onRewardedFinished += ActionBuyHint;
            AdsSDK.ads.ShowBanner();
        }
    }

    /// <summary>
    /// Removes the handler added in OnGameStarted so a destroyed controller is not called back
    /// after a later video.
    /// </summary>
    void OnDestroy()
    {
        AdsSDK.ads.onRewardedFinished -= ActionBuyHint;
    }

    /// <summary>
    /// Any mouse or touch release hides the buy-hint tutorial overlay. Escape acts on the first
    /// match in this order: close the rate prompt, leave a win/lose dialog for the map, close
    /// settings, otherwise open pause unless blockPause is set.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonUp(0) && uiTutorialHint.activeSelf)
        {
            HideTutorialHint();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (uiRateUs.gameObject.activeSelf) LaterRateClick();
            else if (uiWin.gameObject.activeSelf || uiLose.gameObject.activeSelf) MainClick();
            else
            {
                if (uiSettings.gameObject.activeSelf) ContinueClick();
                else if (!blockPause)
                {
                    PauseClick();
                }
            }
        }
    }

    /// <summary>
    /// Order matters: the buyHint visibility must be set before the tutorial-overlay line reads
    /// buyHint.activeSelf, and the model must be loaded before the view and the grid use it.
    /// </summary>
    void Init()
    {
        instance = this;
        if (Analitycs.analitycs != null) Analitycs.analitycs.LogScreen("Level_" + numberLevel);
        //Сброс счетчика просмотров видео в час
        var today = DateTime.Now.Ticks;
        // lastTimeVideo holds DateTime ticks as a string. An empty value is read as 0, so on first
        // launch the elapsed time is huge and the counter resets.
        var pastday = Convert.ToInt64((LoadSaveManager.GetInstance().lastTimeVideo == String.Empty) ? "0" : LoadSaveManager.GetInstance().lastTimeVideo);
        if (today > pastday)
        {
            var result = new TimeSpan(today - pastday);
            // Days >= 1 means a full 24 hours, not a calendar change. Example: a reset stored at
            // 23:00 and a launch at 10:00 the next day gives 11 hours, Days = 0, and no reset. The
            // stored time moves only when a reset happens.
            if (result.Days >= 1)
            {
                LoadSaveManager.GetInstance().lastTimeVideo = today.ToString();
                LoadSaveManager.GetInstance().currentVideos = 0;
            }
        }
        //Сброс счетчика просмотров формы с предложением оценить игру
        var pastdayRateUs = Convert.ToInt64((LoadSaveManager.GetInstance().lastRateUs == String.Empty) ? "0" : LoadSaveManager.GetInstance().lastRateUs);
        // The prompt becomes eligible from level Consts.MinLevelNumberForRateUsDialog, once 24
        // hours have passed since the time LaterRateClick saved. An empty value reads as 0 and
        // passes.
        if (numberLevel >= Consts.MinLevelNumberForRateUsDialog && today > pastdayRateUs)
        {
            var result = new TimeSpan(today - pastdayRateUs);
            if (result.Days >= 1)
            {
                isRateUs = true;
            }
        }
        modelLevel = Parcer.Instance().modelJson;  //Модель уровня
        // The number of solution steps is handed to the view as the optimal move count.
        gameView.optimalCount = modelLevel.solutions.Length;
        // The button shows only when all of these hold: fewer than maxVideosPerDay videos watched
        // today, restarts above the threshold, not every step bought yet, a rewarded video
        // available, and the level is not a tutorial.
        buyHint.SetActive(LoadSaveManager.GetInstance().currentVideos < maxVideosPerDay && countRestarting > needRestartingForHint && countByHint < modelLevel.solutions.Length && AdsSDK.ads.isAppodealRewardedVideo() && !modelLevel.levelInfo.isTutorial);
        // Shown once ever (isTutorialHint == 0), after at least needTutorialHint (3) restarts, and
        // only while the buy button itself is visible.
        uiTutorialHint.SetActive(LoadSaveManager.GetInstance().isTutorialHint == 0 && countRestarting >= needTutorialHint && buyHint.activeSelf);
        LoadSaveManager.GetInstance().lastOpenLevel = numberLevel;
        gameView.UpdateLevelNumber(numberLevel);
        gameView.UpdateMoves(currentMove);
        uiSettings.UpdateSound();

        // pack_id is 1-based, and the sprite array and effects are 0-based; pack 1 uses index 0.
        imageBackground.sprite = PreloadResourcesManager.Instance.backgroundSprites[modelLevel.levelInfo.pack_id - 1];
        backgroundEffectsController.SetActiveBackground(modelLevel.levelInfo.pack_id - 1);

        // false: allocate the array, load the prefab, create the finger and size the grid to the
        // screen.
        CreateBlocks(modelLevel, false); //Создание игрового поля
        // Kept off until the first AnimationMove round ends.
        isInputAll = false;
    }

    /// <summary>
    /// Used by WinClick before Init builds the next level. It destroys every block and the finger
    /// so CreateBlocks(false) starts fresh, and StopAllCoroutines ends any cascade still running.
    /// </summary>
    void ResetLevel()  //Сброс всех компонентов перед новым уровнем
    {
        uiWin.gameObject.SetActive(false);
        uiLose.gameObject.SetActive(false);
        uiSettings.gameObject.SetActive(false);
        Destroy(finger.gameObject);
        if (arrayObjects != null)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                for (int j = 0; j < arrayObjects.GetLength(1); j++)
                {
                    if (arrayObjects[i, j] != null)
                    {
                        Destroy(arrayObjects[i, j].gameObject);
                    }
                }
            }
        }
        // Per-level hint and restart state returns to its starting values, so buy-hint eligibility
        // starts over on the new level.
        countByHint = 0;
        countRestarting = 0;
        needRestartingForHint = -1;
        isRateUs = false;
        isNeedHint = true;
        isNeedRestartHint = false;
        blockPause = false;
        finger.gameObject.SetActive(false);
        currentMove = 0;
        gameView.ResetStars();
        StopAllCoroutines();
    }

    
    /// <summary>
    /// On a first build it allocates a grid of (size.x + 2·countLR) × size.y cells and creates a
    /// block for each. On restart (isRestart true) it reuses the existing blocks. Every cell is
    /// then reset to Empty at its home position and sorting order before the level's block list is
    /// applied.
    /// </summary>
    void CreateBlocks(Parcer.ModelJson modelLevel, bool isRestart)  //Создание объектов игрового поля
    {
        // Stays null on restart. The first build filled every cell, so the Instantiate branch is
        // not reached then.
        Block blockPrefab = null;
        if (!isRestart)
        {
            arrayObjects = new Block[modelLevel.size.x + countLR * 2, modelLevel.size.y];
            blockPrefab = Resources.Load<Block>("Block");
        }
        int step = 0;
        for (int j = 0; j < arrayObjects.GetLength(1); j++) //Создание объектов карты (сначала все пустые и ссылки на них передаются в конструктор класса)
        {
            step = j;
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                Block newBlock = arrayObjects[i, j];
                if (newBlock == null)
                {
                    newBlock = Instantiate(blockPrefab);
                    // Subscribed once, when the block is created; reused blocks keep this
                    // subscription across restarts.
                    newBlock.OnStartCalc += OnStartCalc;
                    newBlock.transform.parent = gridObjects;

                    newBlock.sr = newBlock.GetComponent<SpriteRenderer>();
                    newBlock.name = "Block" + (i + j * arrayObjects.GetLength(0));
                }
                newBlock.x = i;
                newBlock.y = j;
                // step starts at j and grows by 1 per column, so the order equals j + i·height.
                // Example, height 5, cell (2,3): step 5 + 2·4 = 13 = 3 + 2·5. Columns further
                // right draw over those to their left, and higher rows draw over lower ones within
                // a column.
                newBlock.sr.sortingOrder = step + i * (arrayObjects.GetLength(1) - 1);
                newBlock.toSortingOrder = newBlock.sr.sortingOrder;
                step++;
                
                // Cell centres are 1.955 units apart; cell (2,1) sits at (3.91, 1.955) in grid
                // space.
                newBlock.transform.localPosition = new Vector2(newBlock.x * (2.73f + offsetObjects), newBlock.y * (2.73f + offsetObjects));
                // toPos is the block's move target. SwitchBlocks swaps toPos values, and the Block
                // animates toward them later.
                newBlock.toPos = newBlock.transform.localPosition;
                arrayObjects[newBlock.x, newBlock.y] = newBlock;
                // Clears any animation, pending invokes, sprite and type left from the previous
                // attempt, so only the level list decides which cells are filled.
                newBlock.ClearAnimator();
                newBlock.CancelInvoke();
                newBlock.sr.sprite = null;
                newBlock.type = Block.EBlockType.Empty;
                newBlock.isInput = false;
            }
        }
        foreach (var block in modelLevel.blocks)
        {
            // Level x is shifted by the side padding; with countLR = 1, level x = 0 lands in
            // column 1.
            var nextBlock = arrayObjects[block.x + countLR, block.y];
            // Parsed case-insensitively. Enum.Parse throws for a name that is not in
            // Block.EBlockType.
            nextBlock.type = (Block.EBlockType)Enum.Parse(typeof(Block.EBlockType), block.type, true);
            nextBlock.sr.sprite = spritesBlocks[(int)nextBlock.type];
            nextBlock.SetAnimator();
            nextBlock.StartIdle();
            nextBlock.InvokeActionAnim();
            nextBlock.isInput = true;
        }
        if (!isRestart)
        {
            finger = Instantiate(Resources.Load<Transform>("FingerHint"));
            finger.SetParent(gridObjects, false);
            // The highest block order is (h-1) + (w-1)·h = w·h - 1, so w·h puts the finger above
            // every block.
            maxSorting = arrayObjects.GetLength(0) * arrayObjects.GetLength(1);
            finger.GetComponent<SpriteRenderer>().sortingOrder = maxSorting;
            finger.gameObject.SetActive(false);

			//Расчитываем размер grid объекта(решетка с блоками) для удачного отображения блоков через камеру
			float countW = (modelLevel.size.x + countLR * 2) * (sizeRow + offsetObjects * pixelPerUnit);   //Ширина решетки блоков
			// Each cell counts 273 + (-0.775 × 100) = 195.5 px. For a 5-wide level, the padded
			// width is 7 cells, so countW = 1368.5 px.
			float countH = modelLevel.size.y * (sizeRow + offsetObjects * pixelPerUnit);   //Высота решетки блоков
			// orthographicSize is half the visible height in units, so doubling it and multiplying
			// by 100 gives the height in pixels.
			float sizeY = Camera.main.orthographicSize * 2 * pixelPerUnit; //Размер видимой части экрана по вертикали
			float sizeX = sizeY * Camera.main.aspect; //Размер видимой части экрана по горизонтали

			//При помощи формул расчитываем нужный размер scaleX
			float newLocalScaleX = sizeX < countW ? sizeX / countW : 1;
			// Width is fitted first and the grid is never enlarged. The height check then uses
			// that scale against 65% (placeBlocks) of the screen height, and the result gets a
			// further 0.95 margin. Example: screen 562.5 × 1000 px, grid 1368.5 × 1368.5 px.
			// scaleX = 0.411, the scaled height of 562.5 fits under 650 so scaleY = 1, and the
			// final scale is about 0.39.
			gridObjects.localScale = new Vector2(newLocalScaleX, newLocalScaleX);
			//При помощи формул расчитываем нужный размер scaleY
			float newLocalScaleY = sizeY * placeBlocks < countH * newLocalScaleX ? sizeY * placeBlocks / (countH * newLocalScaleX) : 1;
			//Выставляем полученный размер решетки блоков
			gridObjects.localScale = new Vector2(newLocalScaleX * newLocalScaleY * 0.95f, newLocalScaleX * newLocalScaleY * 0.95f);
			// Reduced by one cell so it spans from the first cell centre to the last. Half of that
			// span, scaled and in units, shifts the grid left to centre it.
			countW -= (sizeRow + offsetObjects * pixelPerUnit);
			//Центрируем решетку по горизонтали
			gridObjects.localPosition = new Vector3(-countW / pixelPerUnit / 2 * gridObjects.localScale.x, 0, 0);
			//Смещаем решетку по вертикали
			gridObjects.localPosition = new Vector2(gridObjects.localPosition.x, posBlocks);
        }
    }

    //Событие, начало просчета игрового поля
    void OnStartCalc(Block curBlock, int nextX, int nextY)
    {
        // Called by a Block with the swipe offset (nextX, nextY). The target cell must be inside
        // the grid and input must be on. On tutorial levels, only the exact block and direction of
        // the current step passes, while steps remain.
        if (isValidate(curBlock.x + nextX, curBlock.y + nextY) && isInputAll)
        {
            if (modelLevel.levelInfo.isTutorial && currentMove < modelLevel.solutions.Length)
            {
                int[] dir = GetDirection(modelLevel.solutions[currentMove].direction);
                //Если это не тот блок, который игрок должен свайпнуть, то отменить действие
                if (curBlock.x != modelLevel.solutions[currentMove].x + countLR || curBlock.y != modelLevel.solutions[currentMove].y || nextX != dir[0] || nextY != dir[1])
                {
                    return;
                }
            }
            Block blockEnd = arrayObjects[curBlock.x + nextX, curBlock.y + nextY];
            // SwitchBlocks refuses an empty start, a move up into an empty cell, or a non-adjacent
            // target. A refused swipe is not counted, but AnimationMove below still runs.
            if (SwitchBlocks(curBlock, blockEnd))  //Если удалось поменять блоки местами
            {
                SoundsController.controller.PlaySound(SoundsController.SoundType.Swipe);
                HideHint();
                if (currentMove < modelLevel.solutions.Length)
                {
                    int[] dir = GetDirection(modelLevel.solutions[currentMove].direction);
                    // After the swap, blockEnd holds the swiped block's former coordinates, so
                    // this compares the move just made with the solution step. Any mismatch turns
                    // off bought hints until a restart.
                    if (blockEnd.x != modelLevel.solutions[currentMove].x + countLR || blockEnd.y != modelLevel.solutions[currentMove].y || nextX != dir[0] || nextY != dir[1])
                    {
                        isNeedHint = false;
                    }
                }
                // Pre-increment, so the view shows the count that includes this move.
                gameView.UpdateMoves(++currentMove);
            }
            // Runs even when the swap was refused; it then settles at once and turns input back
            // on.
            StartCoroutine(AnimationMove());
        }
    }

    bool isValidate(int i, int j)
    {
        return i >= 0 && i < arrayObjects.GetLength(0) && j >= 0 && j < arrayObjects.GetLength(1);
    }

    /// <summary>
    /// Gravity without matching. It scans bottom-up and swaps any non-empty block with an empty
    /// cell directly below, repeating full passes until one changes nothing. Only logical positions
    /// change here; AnimationMove animates them. A block at y = 2 over empties at y = 1 and y = 0
    /// falls one cell per pass, so it needs two passes plus a final clean pass. Returns whether
    /// anything moved.
    /// </summary>
    bool Calculate()  //Падение блоков без сопрягания
    {
        bool isNextCalc = false;
        bool escape = false;
        while (!escape)
        {
            escape = true;
            for (int j = 0; j < arrayObjects.GetLength(1); j++)
            {
                for (int i = 0; i < arrayObjects.GetLength(0); i++)
                {
                    // In this swap the start block is non-empty and is the upper one, so
                    // SwitchBlocks accepts it and marks it isFall.
                    if (isValidate(i, j - 1) && arrayObjects[i, j - 1].type == Block.EBlockType.Empty && arrayObjects[i, j].type != Block.EBlockType.Empty)
                    {
                        isNextCalc = true;
                        escape = false;
                        SwitchBlocks(arrayObjects[i, j], arrayObjects[i, j - 1]);
                    }
                }
            }
        }
        return isNextCalc;
    }

    /// <summary>
    /// One settle round. It starts moves for flagged blocks, waits 0.2 s, calls RebelAnimation on
    /// every block, then waits until no block is still animating. If gravity moves anything it
    /// starts a fresh round and ends. Otherwise it removes matches, waits for the removals to
    /// finish and checks gravity again. When nothing changes, it idles the fallen blocks, turns
    /// input on, shows hints and checks for a win or a loss.
    /// </summary>
    IEnumerator AnimationMove()  //Запускает анимации всех модифицируемых блоков
    {
        isInputAll = false;
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                if (arrayObjects[i, j].isAnimation)
                {
                    arrayObjects[i, j].AnimationMove();
                }
            }
        }

        yield return new WaitForSeconds(0.2f);
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                arrayObjects[i, j].RebelAnimation();
            }
        }
        bool isEndMove = false;
        // Polls each frame until no block has isAnimation set. The break leaves only the inner
        // loop, but isEndMove is already false for this pass.
        while (!isEndMove)
        {
            isEndMove = true;
            for (int j = 0; j < arrayObjects.GetLength(1); j++)
            {
                for (int i = 0; i < arrayObjects.GetLength(0); i++)
                {
                    if (arrayObjects[i, j].isAnimation)
                    {
                        isEndMove = false;
                        break;
                    }
                }
            }
            if (!isEndMove)
                yield return new WaitForEndOfFrame();
        }
        // Each cascade step runs as a new coroutine, and yield break ends this one, so only one
        // round is active at a time.
        if (Calculate())
        {
            StartCoroutine(AnimationMove());
            yield break;
        }
        // DeleteObjects marks matches and starts their removal. The loop below waits until every
        // block has cleared isDelete, and yields at least one frame even if that is already true.
        if (DeleteObjects())
        {
            SoundsController.controller.PlaySound(SoundsController.SoundType.Destroy);
            isEndMove = false;
            while (!isEndMove)
            {
                isEndMove = true;
                for (int j = 0; j < arrayObjects.GetLength(1); j++)
                {
                    for (int i = 0; i < arrayObjects.GetLength(0); i++)
                    {
                        if (arrayObjects[i, j].isDelete)
                        {
                            isEndMove = false;
                            break;
                        }
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
        // Removals leave holes, so gravity is checked again before the round may end.
        if (Calculate())
        {
            StartCoroutine(AnimationMove());
            yield break;
        }
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                // isFall is set by SwitchBlocks for downward moves. It is cleared here, and the
                // block returns to idle only once the board has settled.
                if (arrayObjects[i, j].isFall)
                {
                    arrayObjects[i, j].isFall = false;
                    arrayObjects[i, j].StartIdle();
                }
            }
        }
        isInputAll = true;
        if (modelLevel.levelInfo.isTutorial) //Обучающий уровень
        {
            Tutorial(); //Работа кнопки Подсказки
        }
        else if (countByHint > currentMove)
        {
            if (currentMove == 0 || isNeedHint)  //Если был сделан хороший шаг (в 1 шаг) - отображать подсказки
            {
                ShowHint();
            }
        }

        // IsWin and IsLose open their dialogs themselves, and the win branch has nothing more to
        // do. Both other branches update the stars for the current move count.
        if (IsWin()) { }
        else if (IsLose())
        {
            gameView.UpdateStars(currentMove);
        }
        else
        {
            gameView.UpdateStars(currentMove);
        }
    }

    /// <summary>
    /// For each non-empty cell it checks a run of three equal types going up, down, left and right
    /// from that cell, and marks all three. Longer runs are covered by overlapping windows: four
    /// equal blocks at x = 1..4 are marked by the windows starting at x = 1 and x = 2. Returns
    /// whether anything was marked.
    /// </summary>
    bool DeleteObjects()  //Удаление блоков, которые нашли сопряжения, начисление очков за удаление
    {
        bool isNextCalc = false;
        //Проверяются объекты по горизонтали и вертикали
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                // Empty cells never start a run. Neighbours must equal a non-empty type, so every
                // marked block is non-empty.
                if (arrayObjects[i, j].type == Block.EBlockType.Empty)
                {
                    continue;
                }
                if (isValidate(i, j + 1) && isValidate(i, j + 2) && arrayObjects[i, j].type == arrayObjects[i, j + 1].type && arrayObjects[i, j].type == arrayObjects[i, j + 2].type)
                {
                    arrayObjects[i, j].isDelete = true; arrayObjects[i, j + 1].isDelete = true; arrayObjects[i, j + 2].isDelete = true;
                    // Pending invokes and animator triggers on the matched blocks are stopped
                    // before they are removed.
                    arrayObjects[i, j].CancelInvoke(); arrayObjects[i, j + 1].CancelInvoke(); arrayObjects[i, j + 2].CancelInvoke();
                    arrayObjects[i, j].ResetAllTriggers(); arrayObjects[i, j + 1].ResetAllTriggers(); arrayObjects[i, j + 2].ResetAllTriggers();
                    isNextCalc = true;
                }
                if (isValidate(i, j - 1) && isValidate(i, j - 2) && arrayObjects[i, j].type == arrayObjects[i, j - 1].type && arrayObjects[i, j].type == arrayObjects[i, j - 2].type)
                {
                    arrayObjects[i, j].isDelete = true; arrayObjects[i, j - 1].isDelete = true; arrayObjects[i, j - 2].isDelete = true;
                    arrayObjects[i, j].CancelInvoke(); arrayObjects[i, j - 1].CancelInvoke(); arrayObjects[i, j - 2].CancelInvoke();
                    arrayObjects[i, j].ResetAllTriggers(); arrayObjects[i, j - 1].ResetAllTriggers(); arrayObjects[i, j - 2].ResetAllTriggers();
                    isNextCalc = true;
                }
                if (isValidate(i - 1, j) && isValidate(i - 2, j) && arrayObjects[i, j].type == arrayObjects[i - 1, j].type && arrayObjects[i, j].type == arrayObjects[i - 2, j].type)
                {
                    arrayObjects[i, j].isDelete = true; arrayObjects[i - 1, j].isDelete = true; arrayObjects[i - 2, j].isDelete = true;
                    arrayObjects[i, j].CancelInvoke(); arrayObjects[i - 1, j].CancelInvoke(); arrayObjects[i - 2, j].CancelInvoke();
                    arrayObjects[i, j].ResetAllTriggers(); arrayObjects[i - 1, j].ResetAllTriggers(); arrayObjects[i - 2, j].ResetAllTriggers();
                    isNextCalc = true;
                }
                if (isValidate(i + 1, j) && isValidate(i + 2, j) && arrayObjects[i, j].type == arrayObjects[i + 1, j].type && arrayObjects[i, j].type == arrayObjects[i + 2, j].type)
                {
                    arrayObjects[i, j].isDelete = true; arrayObjects[i + 1, j].isDelete = true; arrayObjects[i + 2, j].isDelete = true;
                    arrayObjects[i, j].CancelInvoke(); arrayObjects[i + 1, j].CancelInvoke(); arrayObjects[i + 2, j].CancelInvoke();
                    arrayObjects[i, j].ResetAllTriggers(); arrayObjects[i + 1, j].ResetAllTriggers(); arrayObjects[i + 2, j].ResetAllTriggers();
                    isNextCalc = true;
                }
            }
        }
        //Проверяется игровое поле блоков на наличие блоков, что подлежат удалению и запускается их метод DeleteObject
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                // Marking finishes before any DeleteObject call, so overlapping runs such as an L
                // or T shape are all detected on the same board state.
                if (arrayObjects[i, j].isDelete)
                {
                    arrayObjects[i, j].DeleteObject();
                }
            }
        }
        return isNextCalc;
    }
    
    /// <summary>
    /// Swaps two blocks logically. It exchanges their move targets, target sorting orders, array
    /// slots and x/y, and flags both to animate. Returns false without changing anything when the
    /// start is empty, when the upper cell of a vertical pair is empty, or when the cells are not
    /// orthogonal neighbours.
    /// </summary>
    bool SwitchBlocks(Block blockStart, Block blockEnd)  //Меняет блоки местами если это возможно
    {
        bool isNext = false;
        if (blockStart.type == Block.EBlockType.Empty)
        {
            return isNext;
        }
        // The start is already known to be non-empty, so this only rejects a swipe up into an
        // empty cell.
        var blockTop = (blockStart.y > blockEnd.y) ? blockStart : blockEnd;
        if (blockTop.type == Block.EBlockType.Empty && blockStart.y != blockEnd.y)  //Нельзя менять блоки местами если сверху есть свободное место
        {
            return isNext;
        }

        // Only a downward move into an empty cell is marked isFall. A sideways move into empty
        // space is not, and Calculate drops that block later.
        if (blockStart.type != Block.EBlockType.Empty && blockEnd.type == Block.EBlockType.Empty && blockStart.y != blockEnd.y)  //Если вниз, то помечаем блоки на падение
        {
            blockStart.isFall = true;
        }
        // && binds tighter than ||, so the test is (same column, one row apart) or (same row, one
        // column apart). Diagonals and longer distances are rejected.
        if (System.Math.Abs(blockStart.x - blockEnd.x) == 0 && System.Math.Abs(blockStart.y - blockEnd.y) == 1 || System.Math.Abs(blockStart.x - blockEnd.x) == 1 && System.Math.Abs(blockStart.y - blockEnd.y) == 0)
        {
            // When the destination is empty and the cell below it is filled, the block that the
            // moved block will come to rest on is flagged isRebel.
            if (blockEnd.type == Block.EBlockType.Empty && isValidate(blockEnd.x, blockEnd.y - 1) && arrayObjects[blockEnd.x, blockEnd.y - 1].type != Block.EBlockType.Empty)
            {
                arrayObjects[blockEnd.x, blockEnd.y - 1].isRebel = true;
            }
            var tmp = blockStart.toPos;
            blockStart.toPos = blockEnd.toPos;
            blockEnd.toPos = tmp; //Меняются координаты перемещения блоков местами
            //Меняется сортировка отрисовки у блоков
            var sorting = blockStart.toSortingOrder;
            blockStart.toSortingOrder = blockEnd.toSortingOrder;
            blockEnd.toSortingOrder = sorting;

            //Запоминаем блок, что тащим (перемещаем)
            Block tmpBlock = arrayObjects[blockStart.x, blockStart.y];
            arrayObjects[blockStart.x, blockStart.y] = arrayObjects[blockEnd.x, blockEnd.y];
            arrayObjects[blockEnd.x, blockEnd.y] = tmpBlock;

            //Меняем координаты объектов в массиве
            var buf = blockStart.x;
            blockStart.x = blockEnd.x;
            blockEnd.x = buf;
            buf = blockStart.y;
            blockStart.y = blockEnd.y;
            blockEnd.y = buf;
            blockStart.isAnimation = true;
            blockEnd.isAnimation = true;
            isNext = true;
        }
        return isNext;
    }

    //Методы нажатия на кнопку RESTART lose окошка
    public void RestartButton()
    {
        isInputAll = false;
        loadingController.FlickAnimation(OffLightRestart, OnLightRestart);
    }

    /// <summary>
    /// Resets the current level in place, reusing the existing block objects.
    /// </summary>
    void OffLightRestart()
    {
        if (!isHintRestart)
        {
            SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
            //При рестарте уровня добавлять счетчик рестартов
            LoadSaveManager.GetInstance().countRestart++;
            // From the 100th saved restart onward, the achievement is reported on every restart.
            if (GameServicesSDK.gs != null && LoadSaveManager.GetInstance().countRestart > 99)
            {
                GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_100_replays);
            }
            if (Analitycs.analitycs != null) Analitycs.analitycs.LogEvent("Event", "Event", "replay_" + numberLevel);
        }
        // OpenInterstitial clears isInterstisial when it returns, so the flag is set only during
        // the call.
        if (!isHintRestart && !isInterstisial)
        {
            isInterstisial = true;
            OpenInterstitial("restartInterstitial", UnityEngine.Random.Range(0.3f, 0.5f));
        }
        isHintRestart = false;
        if (uiLose.gameObject.activeSelf) uiLose.gameObject.SetActive(false);
        if (uiWin.gameObject.activeSelf) uiWin.gameObject.SetActive(false);
        // Counts every restart of this level, including restarts triggered by a hint.
        countRestarting++;
        if (!modelLevel.levelInfo.isTutorial)
        {
            // Same condition as in Init; the tutorial check is done by the enclosing if.
            buyHint.SetActive(LoadSaveManager.GetInstance().currentVideos < maxVideosPerDay && countRestarting > needRestartingForHint && countByHint < modelLevel.solutions.Length && AdsSDK.ads.isAppodealRewardedVideo());
            uiTutorialHint.SetActive(LoadSaveManager.GetInstance().isTutorialHint == 0 && countRestarting >= needTutorialHint && buyHint.activeSelf);
        }
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                // Clears every flag the cascade sets, restores scale and re-enables animators, so
                // all blocks, including ones already removed, can be reused by CreateBlocks(true).
                arrayObjects[i, j].isRebel = false;
                arrayObjects[i, j].isFall = false;
                arrayObjects[i, j].isAnimation = false;
                arrayObjects[i, j].isDelete = false;
                arrayObjects[i, j].isInput = true;
                arrayObjects[i, j].transform.localScale = new Vector3(1, 1, 1);
                arrayObjects[i, j].animator.enabled = true;
            }
        }
        isNeedHint = true;
        isNeedRestartHint = false;
        blockPause = false;
        finger.gameObject.SetActive(false);
        currentMove = 0;
        gameView.UpdateMoves(currentMove);
        gameView.ResetStars();
        // true: reuse the same objects, keep the grid's size and position, and reapply the level's
        // blocks.
        CreateBlocks(modelLevel, true);
    }

    /// <summary>
    /// StopAllCoroutines ends any AnimationMove still running before a fresh round starts on the
    /// rebuilt board.
    /// </summary>
    void OnLightRestart()
    {
        StopAllCoroutines();
        StartCoroutine(AnimationMove());
    }

    //Покупка хинта за видео
    public void BuyHintButton() //При нажатии на кнопку
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        AdsSDK.ads.ShowRewerdedVideo();
    }

    /// <summary>
    /// Adds one bought step. If the player is exactly at that step and has followed the solution, a
    /// settle round shows the finger. Otherwise the level restarts as a hint restart so the hints
    /// apply from move 0. Example: countByHint goes from 1 to 2 with currentMove 1 and on track, so
    /// the finger shows step 1; with currentMove 3 the level restarts instead.
    /// </summary>
    public void ActionBuyHint() //Действие покупки при просмотре видео
    {
        if (Analitycs.analitycs != null) Analitycs.analitycs.LogEvent("Event", "Event", "hint_" + numberLevel);
        LoadSaveManager.GetInstance().currentVideos += 1;
        countByHint++;
        if (currentMove + 1 == countByHint && isNeedHint)
        {
            StartCoroutine(AnimationMove());
        }
        else
        {
            isHintRestart = true;
            RestartButton();
        }
        // Recomputed after the count changes; the button hides once the daily video limit is
        // reached or every step has been bought.
        buyHint.SetActive(LoadSaveManager.GetInstance().currentVideos < maxVideosPerDay && countRestarting > needRestartingForHint && countByHint < modelLevel.solutions.Length && AdsSDK.ads.isAppodealRewardedVideo());
    }

    /// <summary>
    /// Turns off input on every block except the one at the current step's position (shifted by
    /// countLR), then shows the finger for that step.
    /// </summary>
    public void Tutorial() //Подсказка блоком и отрисовка руки (для обучальных уровней)
    {
        if (currentMove < modelLevel.solutions.Length)
        {
            for (int j = 0; j < arrayObjects.GetLength(1); j++)
            {
                for (int i = 0; i < arrayObjects.GetLength(0); i++)
                {
                    if (i == modelLevel.solutions[currentMove].x + countLR && j == modelLevel.solutions[currentMove].y)
                    {
                        arrayObjects[i, j].isInput = true;
                    }
                    else
                    {
                        arrayObjects[i, j].isInput = false;
                    }
                }
            }
            // инициализация подсказки для первых ходов
            ShowHint();
        }
    }

    /// <summary>
    /// Past the last solution step there is nothing to point at, so nothing is shown.
    /// </summary>
    public void ShowHint()
    {
        if (currentMove < modelLevel.solutions.Length)
        {
            AnimationFinger();
        }
    }

    /// <summary>
    /// Maps a step's direction string to an (x, y) offset, with up as +y. Any other string gives
    /// {0, 0}, which a real swipe offset never equals.
    /// </summary>
    int[] GetDirection(string type)
    {
        switch (type)
        {
            case "left":
                return new int[] { -1, 0 };
            case "right":
                return new int[] { 1, 0 };
            case "up":
                return new int[] { 0, 1 };
            case "down":
                return new int[] { 0, -1 };
            default:
                return new int[2];
        }
    }

    DG.Tweening.Tween fingerMove;
    DG.Tweening.Tween fingerFade;
    /// <summary>
    /// Puts the finger on the step's block, moves it to the neighbour in the step's direction over
    /// 1 s, and fades it out during the following second. The move's completion schedules another
    /// run 1.5 s later, so the loop repeats every 2.5 s and resets the alpha to 1 each time.
    /// HideHint at the start cancels any earlier loop.
    /// </summary>
    public void AnimationFinger()
    {
        HideHint();
        finger.localPosition = arrayObjects[modelLevel.solutions[currentMove].x + countLR, modelLevel.solutions[currentMove].y].transform.localPosition;
        finger.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        finger.gameObject.SetActive(true);
        int[] dir = GetDirection(modelLevel.solutions[currentMove].direction);
        fingerMove = finger.DOLocalMove(arrayObjects[modelLevel.solutions[currentMove].x + countLR + dir[0], modelLevel.solutions[currentMove].y + dir[1]].transform.localPosition, 1f).OnComplete(() => {
            // Invoke by name depends on the method keeping this exact name.
            Invoke("AnimationFinger", 1.5f);
        });
        fingerFade = finger.GetComponent<SpriteRenderer>().DOFade(0f, 1f).SetDelay(1f);
    }

    /// <summary>
    /// Cancels the pending re-run and kills the tweens on both the transform and the renderer, so
    /// no completion callback can schedule the loop again.
    /// </summary>
    public void HideHint()
    {
        CancelInvoke("AnimationFinger");
        finger.DOKill();
        finger.GetComponent<SpriteRenderer>().DOKill();
        finger.gameObject.SetActive(false);
    }

    /// <summary>
    /// A win means every cell is Empty. On a win it saves stars, shows the dialog, unlocks the next
    /// level, may show an interstitial, and reports the star total and achievements.
    /// </summary>
    bool IsWin()  //Показывает окошко выигрыша
    {
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                if (arrayObjects[i, j].type != Block.EBlockType.Empty)
                {
                    return false;
                }
            }
        }
        SoundsController.controller.PlaySound(SoundsController.SoundType.Win);
        isInputAll = false;
        LoadSaveManager.GetInstance().SetStarsLevel(numberLevel, gameView.countStars);
        uiWin.UpdateStars(gameView.countStars);
        uiWin.gameObject.SetActive(true);

        uiWinPanel.localScale = new Vector3(0f, 0f, 1f);
        uiWinPanel.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
            uiWinPanel.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
        });

        // maxOpenLevel only ever goes up, so replaying an earlier level does not lower it.
        if (LoadSaveManager.GetInstance().maxOpenLevel < numberLevel + 1)
            LoadSaveManager.GetInstance().maxOpenLevel = numberLevel + 1;
        // Clamped at maxLevel, so winning the last level leaves lastOpenLevel at maxLevel.
        LoadSaveManager.GetInstance().lastOpenLevel = ((numberLevel + 1) <= maxLevel) ? numberLevel + 1 : maxLevel;
        // Replay from the win dialog is offered only below three stars.
        buttonRestartWin.SetActive(gameView.countStars < 3);
        if (!isInterstisial)
        {
            isInterstisial = true;
            OpenInterstitial("winloseInterstitial", UnityEngine.Random.Range(0.5f, 0.7f));
        }

        //Количество звезд у игрока
        int uniqueCount = 0;
        // Levels are 1-based, so this sums the stars of levels 1 through maxOpenLevel.
        for (int i = 0; i < LoadSaveManager.GetInstance().maxOpenLevel; i++)
            uniqueCount += LoadSaveManager.GetInstance().GetStarsLevel(i + 1);
        if (GameServicesSDK.gs != null)
        {
            GameServicesSDK.gs.ReportLeaderboard(GPSConst.leaderboard_swipe_elements, uniqueCount);
        }
        //Достижения
        if (GameServicesSDK.gs != null)
        {
            // Each line means "at least N": > 19 is 20 or more. Reached achievements are reported
            // again on every win.
            if (uniqueCount > 19) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_20_stars);
            if (uniqueCount > 49) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_50_stars);
            if (uniqueCount > 99) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_100_stars);
            if (uniqueCount > 269) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_270_stars);
            if (uniqueCount >= 450) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_450_stars);
            if (uniqueCount >= 720) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_collect_720_stars);
            if (numberLevel > 2) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_3);
            if (numberLevel > 9) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_10);
            if (numberLevel > 49) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_50);
            if (numberLevel > 89) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_90);
            if (numberLevel >= 150) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_150);
            if (numberLevel >= 240) GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_complete_level_240);
        }
        return true;
    }

    /// <summary>
    /// Apart from the move check, it counts the loss, shows the dialog and may show an
    /// interstitial.
    /// </summary>
    bool IsLose()  //Показывает окошко проигрыша
    {
        // Lose only when the player is at least 2 moves past the optimal count. Example: 4-move
        // solution, lose on the 6th move without clearing.
        if (currentMove - modelLevel.solutions.Length < 2)
        {
            return false;
        }
        // Saved across sessions; from the 200th loss onward the achievement is reported on every
        // loss.
        LoadSaveManager.GetInstance().countLose += 1;
        if (GameServicesSDK.gs != null && LoadSaveManager.GetInstance().countLose > 199)
        {
            GameServicesSDK.gs.ReportAchievement(GPSConst.achievement_200_fails);
        }
        SoundsController.controller.PlaySound(SoundsController.SoundType.Lose);
        isInputAll = false;
        uiLose.gameObject.SetActive(true);

        uiLosePanel.localScale = new Vector3(0f, 0f, 1f);
        uiLosePanel.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
            uiLosePanel.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
        });
        if (!isInterstisial)
        {
            isInterstisial = true;
            OpenInterstitial("winloseInterstitial", UnityEngine.Random.Range(0.5f, 0.7f));
        }
        return true;
    }

    /// <summary>
    /// instance is cleared only after the fade completes, right before the map scene loads.
    /// </summary>
    public void MainClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        loadingController.FadeInLoadingView(() =>
        {
            instance = null;
            SceneController.Instance.LoadMapScene();
        }, true);
    }

    /// <summary>
    /// Moves to the next level in the same scene only if one exists and it shares this level's
    /// pack_id; otherwise it returns to the map. The next model is loaded once for this check and
    /// again after the increment.
    /// </summary>
    public void WinClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        if (numberLevel < maxLevel && modelLevel.levelInfo.pack_id == Parcer.Instance().LoadModels(numberLevel + 1).levelInfo.pack_id)
        {
            numberLevel++;
            Parcer.Instance().modelJson = Parcer.Instance().LoadModels(numberLevel);
            // The first callback tears down and rebuilds for the new level; the second turns input
            // back on.
            loadingController.FlickAnimation(() =>
            {
                ResetLevel();
                Init();
                OnGameStarted(false);
            }, () =>
            {
                isInputAll = true;
            });
        }
        else
        {
            MainClick();
        }
    }

    static Action pl;
    static Action pm;
    /// <summary>
    /// Saves the current time as lastRateUs, which defers the prompt for 24 hours.
    /// </summary>
    public void LaterRateClick() //Нажатие на кнопку Повесить на стену
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        LoadSaveManager.GetInstance().lastRateUs = DateTime.Now.Ticks.ToString();
        uiRateUs.gameObject.SetActive(false);
        InputOn();
    }

    /// <summary>
    /// Setting isRateUs to 1 suppresses the prompt for good, because OnGameStarted requires 0.
    /// </summary>
    public void NoRateClick() //Нажатие на кнопку Нет
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        uiRateUs.gameObject.SetActive(false);
        LoadSaveManager.GetInstance().isRateUs = 1;
        InputOn();
    }

    /// <summary>
    /// Starting a settle round is what turns input on and shows any tutorial or bought hint after
    /// the prompt closes.
    /// </summary>
    void InputOn()
    {
        isInputAll = true;
        StartCoroutine(AnimationMove());
    }

    /// <summary>
    /// Also sets isRateUs to 1, then opens the store page built from Application.bundleIdentifier.
    /// </summary>
    public void RateUsClick() //Нажатие на кнопку Оценить
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        uiRateUs.gameObject.SetActive(false);
        LoadSaveManager.GetInstance().isRateUs = 1;
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        InputOn();
    }

    /// <summary>
    /// blockPause stays true until the opening tween finishes.
    /// </summary>
    public void PauseClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        isInputAll = false;
        uiSettings.gameObject.SetActive(true);
        blockPause = true;
        uiSettingsPanel.localScale = new Vector3(0f, 0f, 1f);
        uiSettingsPanel.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
            uiSettingsPanel.DOScale(new Vector3(1f, 1f, 1f), 0.1f).OnComplete(() => {
                blockPause = false;
            });
        });
    }

    /// <summary>
    /// Closes with a 1.1 overshoot, then shrinks to 0. The panel is hidden and input restored only
    /// when the tween completes.
    /// </summary>
    public void ContinueClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        blockPause = true;
        uiSettingsPanel.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.1f).OnComplete(() => {
            uiSettingsPanel.DOScale(new Vector3(0f, 0f, 1f), 0.2f).OnComplete(() => {
                blockPause = false;
                uiSettings.gameObject.SetActive(false);
                isInputAll = true;
            });
        });
    }

    /// <summary>
    /// One saved 0/1 setting toggles both music and sounds.
    /// </summary>
    public void SoundsClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        LoadSaveManager.GetInstance().isSounds = LoadSaveManager.GetInstance().isSounds == 0 ? 1 : 0;
        SoundsController.controller.SwitchMusic();
        SoundsController.controller.SwitchSounds();
        uiSettings.UpdateSound();
    }

    /// <summary>
    /// Keeps a per-type counter in PlayerPrefs against a threshold drawn fresh each call between
    /// the AdsSDK min and max, inclusive. When the counter reaches the threshold it shows an
    /// interstitial after the given delay and resets both counters; otherwise it adds 1. Example:
    /// min 2, max 4, draw 3: stored 0 becomes 1, and a later call that finds 3 or more shows the
    /// ad.
    /// </summary>
    private void OpenInterstitial(string type, float delay)
    {
        int rand = 0;
        if (type.Equals("winloseInterstitial"))
        {
            // Integer Random.Range excludes its upper bound, hence the +1.
            rand = UnityEngine.Random.Range(AdsSDK.ads.minWinLoseInterstitial, AdsSDK.ads.maxWinLoseInterstitial + 1);
        }
        else if (type.Equals("restartInterstitial"))
        {
            rand = UnityEngine.Random.Range(AdsSDK.ads.minRestartInterstitial, AdsSDK.ads.maxRestartInterstitial + 1);
        }
        if (PlayerPrefs.GetInt(type) >= rand)
        {
            AdsSDK.ads.ShowInterstitial(delay);
            PlayerPrefs.SetInt("winloseInterstitial", 0);
            PlayerPrefs.SetInt("restartInterstitial", 0);
        }
        else
        {
            PlayerPrefs.SetInt(type, PlayerPrefs.GetInt(type) + 1);
        }
        isInterstisial = false;
    }

    bool isInterstisial = false;

    /// <summary>
    /// Returns true only when the cell directly above (i, j) is inside the grid and not Empty; the
    /// top row always gives false.
    /// </summary>
    public bool isAngry(int i, int j) //Проверка, пустое ли пространство над объектом (в котором все объекты стоят вровень)
    {
        if (isValidate(i, j+1) && arrayObjects[i, j + 1].type != Block.EBlockType.Empty) return true;
		return false;
	}

    public void HideTutorialHint()
    {
        uiTutorialHint.SetActive(false);
    }

    /// <summary>
    /// Row-major order j·width + i: higher rows draw over lower ones, and right over left within a
    /// row. Example, width 7: cell (2,3) gets 23. Only sortingOrder changes; toSortingOrder stays
    /// as it was.
    /// </summary>
    public void HorizontalSorting()
    {
        int step = 0;
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                Block newBlock = arrayObjects[i, j];
                if (newBlock != null)
                {
                    newBlock.sr.sortingOrder = step;
                }
                step++;
            }
        }
    }

    /// <summary>
    /// Restores the same j + i·height order that CreateBlocks assigns, on sortingOrder only.
    /// </summary>
    public void VerticalSorting()
    {
        int step = 0;
        for (int j = 0; j < arrayObjects.GetLength(1); j++)
        {
            step = j;
            for (int i = 0; i < arrayObjects.GetLength(0); i++)
            {
                Block newBlock = arrayObjects[i, j];
                if (newBlock != null)
                {
                    newBlock.sr.sortingOrder = step + i * (arrayObjects.GetLength(1) - 1);
                }
                step++;
            }
        }
    }
}
