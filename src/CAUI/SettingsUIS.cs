/*
 * Lets the player set music and sound volume in ten steps of 0.1, or leave for the game, the level
 * menu or the credits. The constructor builds the widgets, gathers each row's ten segments into
 * arrays, enables each arrow from SoundSystem's current volumes and attaches touch handlers. Arrow
 * handlers change the volume in SoundSystem directly and then call AdjustSound. AdjustSound reads
 * the volume back, so the bars follow SoundSystem rather than a local copy.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using MisaZa;
using static MisaZa.Support;
using Sce.PlayStation.Core;
using CAUI;

namespace CAUI
{
    public partial class SettingsUIS : Scene {
        /// <summary>
        /// Index i holds the segment for level i+1, so level n shows indices 0 to n-1.
        /// </summary>
        private ImageBox[] _soundArray;
        private ImageBox[] _musicArray;

        public SettingsUIS(bool displayButtons) {
			this.InitializeWidget();
            _soundArray = new ImageBox[10];
            _musicArray = new ImageBox[10];
            _soundArray[0] = _imageS1;
            _soundArray[1] = _imageS2;
            _soundArray[2] = _imageS3;
            _soundArray[3] = _imageS4;
            _soundArray[4] = _imageS5;
            _soundArray[5] = _imageS6;
            _soundArray[6] = _imageS7;
            _soundArray[7] = _imageS8;
            _soundArray[8] = _imageS9;
            _soundArray[9] = _imageS10;
            
            _musicArray[0] = _imageM1;
            _musicArray[1] = _imageM2;
            _musicArray[2] = _imageM3;
            _musicArray[3] = _imageM4;
            _musicArray[4] = _imageM5;
            _musicArray[5] = _imageM6;
            _musicArray[6] = _imageM7;
            _musicArray[7] = _imageM8;
            _musicArray[8] = _imageM9;
            _musicArray[9] = _imageM10;
            // Up is enabled below 1 and Down above 0; at 0.5 both are on, at 0 only Up.
            _buttonMusicUp.Enabled = SoundSystem.MusicVolume < 1;
            _buttonMusicDown.Enabled = SoundSystem.MusicVolume > 0;
            _buttonSoundUp.Enabled = SoundSystem.SoundVolume < 1;
            _buttonSoundDown.Enabled = SoundSystem.SoundVolume > 0;
            if(displayButtons == false) {
                _buttonLevelSelect.Visible = false;
                _buttonLevelSelect.Enabled = false;
            }
            _btnCredits.TouchEventReceived += (object sender, TouchEventArgs e) => {
                UISystem.PushScene(new CreditsUIS());
            };
            _buttonLevelSelect.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                // Disabled at the end of this handler so later touch events on the same button do
                // nothing and the scene is not popped twice.
                if(_buttonLevelSelect.Enabled) {
					// Back to level select
					UISystem.PopScene();
					EntryPoint.mPaused = false;
					// If a screen transition is still running, clearing the level and going to the
					// menu wait for its OnExitEvents; otherwise both happen immediately.
					if(Game.Instance.mScreenTransition != null && Game.Instance.mScreenTransition.IsRunning) {
						System.Console.WriteLine("TRANSITION IS RUNNING");
						Game.Instance.mScreenTransition.OnExitEvents += () => {
							Game.Instance.ClearLevel();
							Game.UI.GotoMenuScreen();
							System.Console.WriteLine("DELAYED TRANSITION");
						};
					}
					else
					{
						System.Console.WriteLine("TRANSITION IS not RUNNING");
						Game.Instance.ClearLevel();
						Game.UI.GotoMenuScreen();
					}
					_buttonLevelSelect.Enabled = false;
				}
			};

            _buttonMusicDown.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                // Acts only while Global.PreviousTouchList is empty; any other event is ignored.
                if(Global.PreviousTouchList.Count == 0) {
                    if(_buttonMusicDown.Enabled) {
                        // Volume moves in float steps of 0.1f, so the stored value may not land
                        // exactly on a tenth; AdjustSound rounds volume times ten before choosing
                        // segments.
                        SoundSystem.MusicVolume -= 0.1f;
                        AdjustSound(true);
                    }
                    // A step down always leaves room to go up, so the opposite arrow is
                    // re-enabled; the limit check follows the change so the press that reaches 0
                    // disables Down.
                    _buttonMusicUp.Enabled = true;
                    if(SoundSystem.MusicVolume <= 0) {
                        _buttonMusicDown.Enabled = false;
                    }
                }
            };
            _buttonMusicUp.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                if(Global.PreviousTouchList.Count == 0) {
                    if(_buttonMusicUp.Enabled) {
                        SoundSystem.MusicVolume += 0.1f;
                        AdjustSound(true);
                    }
                    _buttonMusicDown.Enabled = true;
                    if(SoundSystem.MusicVolume >= 1) {
                        _buttonMusicUp.Enabled = false;
                    }
                }
            };
            _buttonSoundDown.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                if(Global.PreviousTouchList.Count == 0) {
                    if(_buttonSoundDown.Enabled) {
                        SoundSystem.SoundVolume -= 0.1f;
                        AdjustSound(false);
                    }
                    _buttonSoundUp.Enabled = true;
                    if(SoundSystem.SoundVolume <= 0) {
                        _buttonSoundDown.Enabled = false;
                    }
                }
            };
            _buttonSoundUp.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                if(Global.PreviousTouchList.Count == 0) {
                    if(_buttonSoundUp.Enabled) {
                        SoundSystem.SoundVolume += 0.1f;
                        AdjustSound(false);
                    }
                    _buttonSoundDown.Enabled = true;
                    if(SoundSystem.SoundVolume >= 1) {
                        _buttonSoundUp.Enabled = false;
                    }
                }
            };
            // Initial sync of both bars with the volumes read at construction.
            AdjustSound(true);
            AdjustSound(false);
            _buttonDone.TouchEventReceived += delegate (object sender, TouchEventArgs e) {
                EntryPoint.mPaused = false;
                UISystem.PopScene();
            };
        	// Replaces the 25-point system font set in InitializeWidget.
        	var textfont = new UIFont ("/Application/assets/fonts/aircruiserlight.ttf",24, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this._buttonDone.TextFont = textfont;
			this._buttonLevelSelect.TextFont = textfont;
			this._btnCredits.TextFont = textfont;
		}
        /// <summary>
        /// music picks the row. Level = round(volume*10): 0.7 gives 7, showing segments 1 to 7 and
        /// hiding 8 to 10, while 0 hides all ten.
        /// </summary>
        private void AdjustSound(bool music) {
			if (music) {
                int musicLevel = (int)Math.Round((MisaZa.Support.SoundSystem.MusicVolume * 10));

                for(int i = 0; i < musicLevel; ++i) {
					_musicArray[i].Visible = true;
				}

                for(int i = musicLevel; i < 10; ++i) {
					_musicArray[i].Visible = false;
				}

                if(musicLevel == 0) {
					_musicArray[0].Visible = false;
				}
            }
            else {
                int soundLevel = (int)Math.Round((MisaZa.Support.SoundSystem.SoundVolume * 10));

                for(int i = 0; i < soundLevel; ++i) {
					_soundArray[i].Visible = true;
				}

                for (int i = soundLevel; i < 10; ++i) {
					_soundArray[i].Visible = false;
				}

                if(soundLevel == 0) {
					_soundArray[0].Visible = false;
				}
            }
        }
    }
}
