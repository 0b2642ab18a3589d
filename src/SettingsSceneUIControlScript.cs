using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsSceneUIControlScript : MonoBehaviour
{
	public Button muteButton;
	public SpriteRenderer background;
	public List<Sprite> sprites;
	public Sprite soundOn;
	public Sprite soundOff;
	public AudioSource buttonsAudioSource;

	void Start()
	{
		//инициализируем глобалы
		if (DataManager.Instance.isSoundOn == 1) AudioListener.volume = 1;
		else AudioListener.volume = 0;

		//обновляем иконку mute
		updateMuteButton(DataManager.Instance.isSoundOn);

		//меняем задник
		switch (DataManager.Instance.theme)
		{
			case (int)ThemeType.A:
				background.sprite = sprites[0]; //первый спрайт для первой темы
				break;
			case (int)ThemeType.B:
				background.sprite = sprites[1]; //второй спрайт для второй темы
				break;
			case (int)ThemeType.C:
				background.sprite = sprites[2]; //третий спрайт для третьей темы
				break;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) //перехватываем событие нажатия кнопки "назад" на андроиде
		{
			onBackButton(); //переход на главный экран
		}
	}

	//переходим на главный экран
	public void onBackButton()
	{
		buttonsAudioSource.Play(); //включиить звук кнопки
		Sequence s = DOTween.Sequence();
		s.AppendInterval(buttonsAudioSource.clip.length)
			.AppendCallback(() =>
			{
				SceneManager.LoadScene("MainScene"); //переходим в главную сцену
			});
	}

	//вкл/выкл звука в настройках
    public void onMuteButton()
    {
	    buttonsAudioSource.Play(); //включиить звук кнопки
	    Sequence s = DOTween.Sequence();
	    s.AppendInterval(buttonsAudioSource.clip.length)
		    .AppendCallback(() =>
		    {
			    if (DataManager.Instance.isSoundOn == 1) DataManager.Instance.isSoundOn = 0;
			    else            DataManager.Instance.isSoundOn = 1;

			    DataManager.Instance.SaveParams();
				updateMuteButton(DataManager.Instance.isSoundOn);

				if (DataManager.Instance.isSoundOn == 1) AudioListener.volume = 1;
				else                                     AudioListener.volume = 0;
		    });
    }
    
    //удаление рекламы
    public void onButtonRemoveAds()
    {
	    buttonsAudioSource.Play(); //включиить звук кнопки
	    Sequence s = DOTween.Sequence();
	    s.AppendInterval(buttonsAudioSource.clip.length)
		    .AppendCallback(() =>
		    {
			    
		    });
    }

	//восстановление покупок
	public void onButtonRestorePurchases()
	{
		buttonsAudioSource.Play(); //включиить звук кнопки
		Sequence s = DOTween.Sequence();
		s.AppendInterval(buttonsAudioSource.clip.length)
			.AppendCallback(() =>
			{
				
			});
	}

	//обновляем картинку в кнопке mute
	private void updateMuteButton(int isSoundOn)
	{
		if (isSoundOn == 1) muteButton.GetComponent<Image>().sprite = soundOn;
		else                muteButton.GetComponent<Image>().sprite = soundOff;
	}
}
