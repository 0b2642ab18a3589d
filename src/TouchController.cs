using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchController : MonoBehaviour
{
    private Direction swipeDirection;
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    private float doubleTapTime;
    private bool isDoubleTapPerfomed;
    public GameController gameController;
    public AudioSource swipeAudioSource;
    public List<AudioClip> swipeAudioClips;
    public AudioSource buttonsAudioSource;

    void Start()
    {
    }
    void Update()
    {
        if (gameController.isGameStarted())

        {


            bool isReleased = false;

            //делаем снимок начальной позиции косания
            if (Input.GetMouseButtonDown(0))
            {
                firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            //делаем снимок конечной позиции косания и вычисляем вектор свайпа
            if (Input.GetMouseButtonUp(0))
            {
                secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isReleased = true;


            }

            //для тача
            //делаем снимок начальной позиции косания
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                }

                //делаем снимок конечной позиции косания и вычисляем вектор свайпа
                if (t.phase == TouchPhase.Ended)
                {
                    secondPressPos = new Vector2(t.position.x, t.position.y);
                    isReleased = true;


                }



            }
            if (isReleased)
            {
                //допуск тапа 0.1 * orthographicSize в мировых единицах; экран высотой 2 * orthographicSize единиц, так что в пикселях это двадцатая часть Screen.height
                float tapTolerance = Screen.height / 20f;
                //если дистанция свайпа мала, то определяем это как double tap
                if (Mathf.Abs(firstPressPos.x - secondPressPos.x) <= tapTolerance && Mathf.Abs(firstPressPos.y - secondPressPos.y) <= tapTolerance)
                    {
                        if (Time.time < doubleTapTime + 1.0f)
                        {
                            isDoubleTapPerfomed = true;
                        }

                        doubleTapTime = Time.time;
                    }
                    //если дистанция достаточна, то определяем направление свайпа
                    else
                    {
                        currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x,
                            secondPressPos.y - firstPressPos.y);
                        currentSwipe.Normalize();
                        //свайп вверх
                        if (Mathf.Abs(currentSwipe.y) > Mathf.Abs(currentSwipe.x))
                        {
                            if (currentSwipe.y > 0.0f)
                            {
                                swipeDirection = Direction.Front;
                            }
                            //свайп вниз
                            else
                            {
                                swipeDirection = Direction.Back;
                            }
                        }
                        //свайп влево или право
                        else
                        {
                            //свайп вправо
                            if (currentSwipe.x > 0.0f)
                            {
                                swipeDirection = Direction.Right;
                            }

                            //свайп влево
                            else
                            {
                                swipeDirection = Direction.Left;
                            }
                        }
                        int numberOfSound = UnityEngine.Random.Range(0, 4);
                        swipeAudioSource.clip = swipeAudioClips[numberOfSound];
                        swipeAudioSource.Play();
                    }
                
            }

        }

        if (Input.GetKeyDown(KeyCode.Escape)) //перехватываем событие нажатия кнопки "назад" на андроиде
        {
            buttonsAudioSource.Play(); //включиить звук кнопки
            Sequence s = DOTween.Sequence();
            s.AppendInterval(buttonsAudioSource.clip.length)
                .AppendCallback(() =>
                {
                    onBackButton(); //переход на главный экран
                    DataManager.Instance.isRandomStyle = 0;
                    DataManager.Instance.SaveParams();
                });
        }
    }

    public Direction getSwipeDirection()
    {
        Direction temp = swipeDirection;
        swipeDirection = Direction.Start;
        return temp;
    }

    public void onBackButton()
    {
        SceneManager.LoadScene("MainScene"); //переходим в главную сцену
    }

    //метод, который возвращает и сбрасывает флаг даблтапа
    public bool getIsDoubleTapPerfomed()
    {
        bool temp = isDoubleTapPerfomed;
        isDoubleTapPerfomed = false;
        return temp;
    }
}
