/*
 * Lets prototype tuning parameters be edited through UI sliders, each paired with a child text
 * input, and writes them back to DataManager before opening GameScene. Start copies the stored
 * values into the sliders. UpdateSlider pulls typed numbers into the sliders, and UpdateAllParams
 * pushes slider values back into the input texts and the theme label. BackButton, reached from the
 * Escape key, the back button or ResetButton, copies every slider into DataManager, calls
 * SaveParams and loads the scene. The maze column count is forced odd both when typed and when
 * redrawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// отдельный скрипт для настройки проекта на этапе прототипирования
/// содержит методы для синхронизации игровых и GUI параметров
/// </summary>
public class Proto : MonoBehaviour
{
    #region ССЫЛКИ НА СЛАЙДЕРЫ
    /// <summary>
    /// Every slider except themeSlider must have an InputField among its children, looked up with
    /// GetComponentInChildren on each sync; themeSlider instead needs a child Text for its label.
    /// </summary>
    public Slider dangerStartDelaySlider;
    public Slider dangerSpeedMinSlider;
    public Slider actorSpeedMinSlider;
    public Slider dangerSpeedMaxSlider;
    public Slider actorSpeedMaxSlider;
    public Slider difficulty1roomsSlider;
    public Slider difficulty2roomsSlider;
    public Slider difficulty3roomsSlider;
    public Slider controlToleranceSlider;
    public Slider mazeColCountSlider;
    public Slider activeLevelSlider;
    public Slider themeSlider;
    #endregion

    #region КОНСТРУКТОРЫ
    /// <summary>
    /// Assigning Slider.value clamps it to the slider's min and max, so a stored value outside the
    /// range shows as the nearest bound and is saved that way on leaving.
    /// </summary>
    void Start()
    {
        //настраиваем слайдеры
        dangerStartDelaySlider.value = DataManager.Instance.dangerStartDelay;
        dangerSpeedMinSlider.value = DataManager.Instance.dangerSpeedMin;
        actorSpeedMinSlider.value = DataManager.Instance.actorSpeedMin;
        dangerSpeedMaxSlider.value = DataManager.Instance.dangerSpeedMax;
        actorSpeedMaxSlider.value = DataManager.Instance.actorSpeedMax;
        difficulty1roomsSlider.value = DataManager.Instance.difficulty1rooms;
        difficulty2roomsSlider.value = DataManager.Instance.difficulty2rooms;
        difficulty3roomsSlider.value = DataManager.Instance.difficulty3rooms;
        controlToleranceSlider.value = DataManager.Instance.controlTolerance;
        mazeColCountSlider.value = DataManager.Instance.mazeColCountMin;
        activeLevelSlider.value = DataManager.Instance.activeLevel;
        themeSlider.value = DataManager.Instance.theme;

        // Rewrites the input texts from the sliders just set; an even stored maze count is shown
        // and kept as the odd number below it, e.g. 10 becomes 9.
        UpdateAllParams(); //обновляем все поля
    }
    #endregion

    #region МЕТОДЫ
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) //перехватываем событие нажатия кнопки "назад" на андроиде
            BackButton(); //сохраняем и переходим в игру
    }

    public void UpdateSlider() //метод для обновления значения слайдера согласно введеному в инпут значения
    {
        // Each slider takes the number typed in its own field, and an unparsable field leaves the
        // slider as it was. themeSlider is not read here, so its value changes only by dragging or
        // by ResetButton.
        dangerStartDelaySlider.value = parseInput(dangerStartDelaySlider);
        dangerSpeedMinSlider.value = parseInput(dangerSpeedMinSlider);
        actorSpeedMinSlider.value = parseInput(actorSpeedMinSlider);
        dangerSpeedMaxSlider.value = parseInput(dangerSpeedMaxSlider);
        actorSpeedMaxSlider.value = parseInput(actorSpeedMaxSlider);
        difficulty1roomsSlider.value = parseInput(difficulty1roomsSlider);
        difficulty2roomsSlider.value = parseInput(difficulty2roomsSlider);
        difficulty3roomsSlider.value = parseInput(difficulty3roomsSlider);
        controlToleranceSlider.value = parseInput(controlToleranceSlider);
        mazeColCountSlider.value = parseInput(mazeColCountSlider);
        // The cast truncates, so typing 2.7 sets level 2.
        activeLevelSlider.value = (int)parseInput(activeLevelSlider);
        //проверяем на нечетное число
        if (((int)parseInput(mazeColCountSlider) % 2) == 0)
            mazeColCountSlider.value -= 1;

        UpdateAllParams(); //перерисовываем
    }

    float parseInput(Slider slider) //число из инпута слайдера; если введено не число, то текущее значение слайдера
    {
        float value;
        // float.TryParse without a culture argument uses the current culture, so the accepted
        // decimal separator depends on device settings; falling back to slider.value makes a
        // non-number a no-op.
        return float.TryParse(slider.GetComponentInChildren<InputField>().text, out value) ? value : slider.value;
    }

    public void UpdateAllParams() //метод обновляет все поля без перерасчетов
    {
        dangerStartDelaySlider.GetComponentInChildren<InputField>().text = dangerStartDelaySlider.value.ToString();
        dangerSpeedMinSlider.GetComponentInChildren<InputField>().text = dangerSpeedMinSlider.value.ToString();
        actorSpeedMinSlider.GetComponentInChildren<InputField>().text = actorSpeedMinSlider.value.ToString();
        dangerSpeedMaxSlider.GetComponentInChildren<InputField>().text = dangerSpeedMaxSlider.value.ToString();
        actorSpeedMaxSlider.GetComponentInChildren<InputField>().text = actorSpeedMaxSlider.value.ToString();
        difficulty1roomsSlider.GetComponentInChildren<InputField>().text = difficulty1roomsSlider.value.ToString();
        difficulty2roomsSlider.GetComponentInChildren<InputField>().text = difficulty2roomsSlider.value.ToString();
        difficulty3roomsSlider.GetComponentInChildren<InputField>().text = difficulty3roomsSlider.value.ToString();
        controlToleranceSlider.GetComponentInChildren<InputField>().text = controlToleranceSlider.value.ToString();
        activeLevelSlider.GetComponentInChildren<InputField>().text = activeLevelSlider.value.ToString();

        // This second odd check also covers values set by Start, which never pass through
        // UpdateSlider.
        if (mazeColCountSlider.value % 2f == 0f)
            mazeColCountSlider.value -= 1; //проверка, чтобы значение всегда было нечетным      
        mazeColCountSlider.GetComponentInChildren<InputField>().text = mazeColCountSlider.value.ToString(); //обновляем поле слайдера

        //заполняем текст значения для темы
        switch ((int)themeSlider.value)
        {
            // A theme value matching none of the three cases leaves the label text unchanged.
            case (int)ThemeType.A:
                themeSlider.GetComponentInChildren<Text>().text = "Water";
                break;
            case (int)ThemeType.B:
                themeSlider.GetComponentInChildren<Text>().text = "Snow";
                break;
            case (int)ThemeType.C:
                themeSlider.GetComponentInChildren<Text>().text = "Asphalt";
                break;
        }
    }

    /// <summary>
    /// The int fields truncate the slider value, e.g. 14.9 rooms is stored as 14. Every field is
    /// assigned before SaveParams, and the scene is loaded only after saving.
    /// </summary>
    public void BackButton() //метод кнопка вернуться обьратно
    {
        //заполняем поля данных перед переходом из текущих значений слайдеров 
        DataManager.Instance.dangerStartDelay = dangerStartDelaySlider.value;
        DataManager.Instance.dangerSpeedMin = dangerSpeedMinSlider.value;
        DataManager.Instance.actorSpeedMin = actorSpeedMinSlider.value;
        DataManager.Instance.dangerSpeedMax = dangerSpeedMaxSlider.value;
        DataManager.Instance.actorSpeedMax = actorSpeedMaxSlider.value;
        DataManager.Instance.difficulty1rooms = (int)difficulty1roomsSlider.value;
        DataManager.Instance.difficulty2rooms = (int)difficulty2roomsSlider.value;
        DataManager.Instance.difficulty3rooms = (int)difficulty3roomsSlider.value;
        DataManager.Instance.controlTolerance = controlToleranceSlider.value;
        DataManager.Instance.mazeColCountMin = (int)mazeColCountSlider.value;
        DataManager.Instance.activeLevel = (int)activeLevelSlider.value;
        DataManager.Instance.theme = (int)themeSlider.value;
        DataManager.Instance.SaveParams(); //сохраняем в дата менеджер
        SceneManager.LoadScene("GameScene"); //переходим в сцену
    }

    /// <summary>
    /// The defaults still pass through slider clamping before being saved. UpdateAllParams runs
    /// first so the input fields match the sliders, although BackButton leaves the scene right
    /// after.
    /// </summary>
    public void ResetButton() //метод сбросит все настройки к начальным
    {
        //начальные значения
        dangerStartDelaySlider.value = 3;
        dangerSpeedMinSlider.value = 1.5f;
        actorSpeedMinSlider.value = 2f;
        dangerSpeedMaxSlider.value = 4f;
        actorSpeedMaxSlider.value = 4f;
        difficulty1roomsSlider.value = 5;
        difficulty2roomsSlider.value = 10;
        difficulty3roomsSlider.value = 15;
        controlToleranceSlider.value = 1;
        mazeColCountSlider.value = 11;
        activeLevelSlider.value = 0;
        themeSlider.value = 0;

        UpdateAllParams(); //обновляем все слайдери и поля
        BackButton(); //сохраняем и выходим в игру
    }
    #endregion
}
