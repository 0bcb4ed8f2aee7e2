/*
 * Shows one window that compares queued images with reference files on disk, one item at a time,
 * on a background task. Callers enqueue through AddNewComparisonTask. ComparisonTaskFunc polls the
 * queue head and decides, from the previous result and the post-compare settings, whether to start
 * it. It then loads the reference, runs the analyzer configured by GUID, plays sounds, saves
 * results and hands both images to SetDisplayData on the UI thread. The worker and the UI share
 * _comparisonQueue (under a lock), _zones, _forceNext and _comparisonInProgress. Closing the form
 * stops the worker, waits for it and disposes every queued and displayed bitmap.
 */
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images.Filters;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces.ImageAnalyzers;
using DorvaFen.Core.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Core.Forms
{
    public class ImageCompareForm : AnchoredForm
    {
        private static ILogger _logger = new NLogLogger(typeof(ImageCompareForm).ToString());

        /// <summary>
        /// The one live window. It is null until ShowInstance creates it and again after OnClose.
        /// </summary>
        private static ImageCompareForm _instance = null;

		/// <summary>
		/// Pending work, oldest first: reference path, a bitmap copy owned by the queue, the
		/// first-encounter flag, and zones to draw on the current image (may be null). Accesses
		/// take a lock on this list.
		/// </summary>
		private List<Tuple<string, Bitmap, bool, List<Rectangle>>> _comparisonQueue;

		/// <summary>
		/// Started by the first AddComparisonToQueue and kept running until the form closes. It is
		/// null before then and after OnClose.
		/// </summary>
		private Task _comparisonTask;
		private bool _stopComparisonTask;
		/// <summary>
		/// Set by the worker when it starts an item and cleared on the UI thread once that item is
		/// displayed or has failed. Until then the next item cannot start.
		/// </summary>
		private bool _comparisonInProgress;
		private ManualResetEvent _taskStoppedEvent;
		/// <summary>
		/// Zones of the item currently shown. The worker fills it, SetDisplayData and the replace
		/// action may add a marker or clear it, and the gate in ComparisonTaskFunc reads it to pick
		/// the post-compare action for the next item.
		/// </summary>
		private List<Rectangle> _zones;

		private bool _forceNext; //нужно для ручного запуска сравнения (кнопка "след. сравнение")

        private static readonly string _settingsPath = Application.StartupPath + "\\imagediff.json";
        /// <summary>
        /// Folder where SaveComparisonResults writes annotated JPEGs; it is created on the first
        /// save.
        /// </summary>
        private static readonly string _comparisonDir = Path.Combine(Application.StartupPath, "ComparisonResults");

        /// <summary>
        /// One shared player, so a new notification stops the one still playing.
        /// </summary>
        private WMPLib.WindowsMediaPlayer _player;

        private IContainer components = null;
        private TableLayoutPanel mainPanel;
        private GroupBox referenceImageGroupBox;
        private PictureBox referenceImageArea;
        private GroupBox currentImageGroupBox;
        private PictureBox currentImageArea;
        private Button nextComparisonButton;
        private Button copyToClipboardButton;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label1;
        private TextBox numberField;
        private GroupBox imageAnalyzerResultGroupBox;
        private TableLayoutPanel tableLayoutPanel3;
        private Label analyzisResultLabel;
        private GroupBox orientationGroupBox;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton horizontalRadioButton;
        private RadioButton verticalRadioButton;

        /// <summary>
        /// Entry point for callers: makes sure the window exists and is shown, then enqueues. It
        /// may create and show the form, so it belongs on the UI thread.
        /// </summary>
        public static void AddNewComparisonTask(IWin32Window owner, string refImgPath, Image imgToCompare, bool firstEncounter, List<Rectangle> detectedZones)
        {
            ShowInstance(owner);

            _instance.AddComparisonToQueue(refImgPath, imgToCompare, firstEncounter, detectedZones);
        }

		/// <summary>
		/// Reuses the existing window. A closed one has cleared _instance, so a fresh form is built
		/// then. owner is cast with as, so an owner that is not a window shows the form without
		/// one.
		/// </summary>
		public static void ShowInstance(object owner)
		{
            if (_instance == null)
            {
                _instance = new ImageCompareForm() { StartPosition = FormStartPosition.Manual };
            }

			if (!_instance.Visible)
			{
				_instance.Show(owner as IWin32Window);
			}
        }

		/// <summary>
		/// Private, so the form is reached only through ShowInstance. Loads the window layout
		/// stored under "CompareView", which OnClose writes back, and shows a waiting message until
		/// the first result.
		/// </summary>
		private ImageCompareForm()
		{
            InitializeComponent();

            SnapDistance = 10;

			_comparisonQueue = new List<Tuple<string, Bitmap, bool, List<Rectangle>>>();
			_comparisonTask = null;
			_taskStoppedEvent = new ManualResetEvent(false);

			_zones = new List<Rectangle>();

            _player = new WMPLib.WindowsMediaPlayer();

            _forceNext = true;

            UpdateWindowSettings(SoftwareSettingsManager.GetFormSettings(0, "CompareView"));

			analyzisResultLabel.Image = Resources.ok;
            analyzisResultLabel.Text = "Ожидание результатов...";
		}

		/// <summary>
		/// The image is copied into a new Bitmap, so the caller may dispose its own; the queue owns
		/// the copy until the worker or OnClose disposes it. The worker is started only once, with
		/// its stop event reset first, because OnClose waits on that event.
		/// </summary>
		private void AddComparisonToQueue(string refImgPath, Image imgToCompare, bool firstEncounter, List<Rectangle> detectedZones)
		{
			lock (_comparisonQueue)
			{
				_comparisonQueue.Add(new Tuple<string, Bitmap, bool, List<Rectangle>>(refImgPath, new Bitmap(imgToCompare), firstEncounter, detectedZones));
			}

			if (_comparisonTask == null)
			{
				_taskStoppedEvent.Reset();

				_comparisonTask = Task.Run(() => ComparisonTaskFunc());
			}

			OnComparisonQueueUpdated();
		}

		/// <summary>
		/// Enables "next comparison" only when something is waiting and nothing is being shown.
		/// Calls from the worker are reposted to the UI thread.
		/// </summary>
		private void OnComparisonQueueUpdated()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() =>
				{
					OnComparisonQueueUpdated();
				}));
			}
			else
			{
				lock (_comparisonQueue)
				{
					nextComparisonButton.Enabled = (_comparisonQueue.Count > 0) && (!_comparisonInProgress);
				}
			}
		}

		/// <summary>
		/// Worker loop. Each pass peeks at the queue head without removing it. The item leaves the
		/// queue only after it has been handled, whether it succeeded or threw, so a failing item
		/// is not retried. When nothing may start, the loop sleeps 100 ms and looks again.
		/// </summary>
		private void ComparisonTaskFunc()
		{
			// Flag of the last started item, kept between passes for the gate.
			bool firstEncounter = false;

			while (!_stopComparisonTask)
			{
				Tuple<String, Bitmap, bool, List<Rectangle>> queueElement;

				lock (_comparisonQueue)
				{
					queueElement = (_comparisonQueue.Count > 0) ? _comparisonQueue[0] : null;
				}

				// An action lets the next item start when it is CONTINUE, or when it is
				// WAIT_FOR_USER and the queue has grown past a nonzero MaxComparisonQueueLength.
				// With a limit of 5, a sixth waiting item starts without the user; a limit of 0
				// makes WAIT_FOR_USER always wait.
				bool AllowComparison(PostCompareAction act) => ((act == PostCompareAction.CONTINUE) || ((act == PostCompareAction.WAIT_FOR_USER) && (SoftwareSettingsManager.ImgCompare.PostCompareSettings.MaxComparisonQueueLength != 0) && (_comparisonQueue.Count > SoftwareSettingsManager.ImgCompare.PostCompareSettings.MaxComparisonQueueLength)));

				// _zones and firstEncounter still hold the outcome of the previously shown item,
				// so the post-compare action of that result decides whether the next item starts.
				// That item must be on screen first, as showing it may still change _zones.
				// _forceNext starts as true, so the first item always runs.
				if (queueElement != null && !_comparisonInProgress && ((_forceNext)
					|| ((_zones.Count == 0) && AllowComparison(SoftwareSettingsManager.ImgCompare.PostCompareSettings.ActionOnNoDiff))
					|| ((_zones.Count != 0) && AllowComparison(SoftwareSettingsManager.ImgCompare.PostCompareSettings.ActionOnDiff))
					|| (firstEncounter && AllowComparison(SoftwareSettingsManager.ImgCompare.PostCompareSettings.ActionOnFirstEncounter))))
				{
					firstEncounter = queueElement.Item3;

					_forceNext = false;

					_zones.Clear();

					var dialog = new InProgressDialog("Анализ...") { Opacity = 0.5, StartPosition = FormStartPosition.CenterParent };
					dialog.SetTextColor(Color.Red);

					// The reference file name without extension serves as the item's number, both
					// in the UI and in saved result names.
					var number = Path.GetFileNameWithoutExtension(queueElement.Item1);

					try
					{
						// A missing reference file yields null. The item is then dropped without
						// display, and the cleared _zones makes the next item gate as after a
						// no-difference result.
						var refImg = File.Exists(queueElement.Item1) ? ImageReader.ReadWithoutLockingFile(queueElement.Item1) : null;
						string refPath = queueElement.Item1;

						if (refImg != null)
						{
							// The current image is brought to the reference through ScaleTo before
							// anything is compared.
							var curImg = queueElement.Item2.ScaleTo(refImg);

							// The current image is re-encoded as JPEG before comparison, so it
							// carries the same compression as a reference stored by
							// ReplaceReferenceWithCurrent. The decoded pixels are copied out, since
							// the stream is disposed here.
							using (var stream = new MemoryStream())
							{
								curImg.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);

								curImg.Dispose();

								using (var decoded = new Bitmap(stream))
									curImg = new Bitmap(decoded);
							}

							// Set before the UI is asked to show the dialog, so the gate treats
							// the item as busy at once.
							_comparisonInProgress = true;
							BeginInvoke(new MethodInvoker(() =>
							{
								nextComparisonButton.Enabled = false;

								numberField.Text = number;

								dialog.Show(_instance);
							}));

							Image labelImage = null;
							string analyzerResult = null, analyzerSuggestion = null;
							Action operatorReaction = null;
							string reactionText = null;

							// A first encounter is not compared; instead the reference itself is
							// checked for exposure.
							if (!firstEncounter)
							{
								ImageComparisonConclusion comparisionConclusion;

								// CompareImages may replace curImg through ref. With no analyzer
								// configured the conclusion stays Undefined, no case matches, and
								// the label keeps its previous result.
								_zones = CompareImages(ref refImg, ref curImg, out comparisionConclusion);

								switch (comparisionConclusion)
								{
									case ImageComparisonConclusion.SuspiciousZonesDetected:
									case ImageComparisonConclusion.NoSuspiciousZones:
										{
											labelImage = Resources.ok;
											analyzerResult = "Анализ завершен успешно";
										}
										break;
									case ImageComparisonConclusion.ImagesAreNotComparable:
										{
											labelImage = Resources.warning;
											analyzerResult = "Эталон слишком сильно отличается от текущего изображения.";
											analyzerSuggestion = "Заменить эталон на текущее изображение?";
											// The replace action gets its own copy, because curImg
											// itself goes to the PictureBox and is disposed when
											// the next item is shown.
											var img = new Bitmap(curImg);
											operatorReaction = () => ReplaceReferenceWithCurrent(refPath, img);
											reactionText = "Заменить";
										}
										break;
									case ImageComparisonConclusion.TooHighLuminanceLevelDifference:
										{
											labelImage = Resources.warning;
											analyzerResult = "Условия съемки сильно отличаются от эталонных.";
											analyzerSuggestion = "Заменить эталон на текущее изображение?";
											var img = new Bitmap(curImg);
											operatorReaction = () => ReplaceReferenceWithCurrent(refPath, img);
											reactionText = "Заменить эталон";
										}
										break;
									case ImageComparisonConclusion.ComparableImageIsNotValid:
										{
											labelImage = Resources.error;
											analyzerResult = "Качество текущего изображения слишком низкое. Необходимо участие оператора.";
											// An empty rectangle makes the zone count nonzero.
											// Sound, saving and the ActionOnDiff gate then treat
											// the unusable image as a difference, and
											// SetDisplayData drops this lone marker outside learn
											// mode.
											_zones.Add(new Rectangle());
										}
										break;
                                    case ImageComparisonConclusion.ReferenceImageIsNotValid:
                                        {
                                            labelImage = Resources.warning;
                                            analyzerResult = "Плохое качество эталона.";
                                            _zones.Add(new Rectangle());
                                            // The reference is deleted from disk, so later items
                                            // with this path find no file and are dropped.
                                            File.Delete(queueElement.Item1);
                                        }
                                        break;
                                }
							}
							else
							{
								var conclusion = AnalyzeReferenceImage(refImg);

								switch (conclusion)
								{
									// Any of these four exposure verdicts deletes the reference
									// file; ImageIsValid and Undefined keep it.
									case ImageAnalyzisConclusion.ImageUnderexposed:
									case ImageAnalyzisConclusion.ImageOverexposed:
									case ImageAnalyzisConclusion.ImageTooDark:
									case ImageAnalyzisConclusion.ImageTooBright:
										File.Delete(queueElement.Item1);
										break;
									case ImageAnalyzisConclusion.ImageIsValid:
										{
											break;
										}
								}
							}

							// Detected zones are drawn on the image turned by 90 degrees and then
							// turned back. Their coordinates are therefore taken in the rotated
							// frame. They are drawn on a 32-bit copy: libgdiplus frees the pixels of
							// a 24-bit bitmap twice when it turns one that a Graphics has drawn on.
							if (queueElement.Item4 != null)
							{
								var decoded = curImg;
								curImg = new Bitmap(decoded);
								decoded.Dispose();
								curImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
								curImg.DrawRectanglesOnBitmap(queueElement.Item4);
								curImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
							}

							// The queued copy is no longer needed once curImg holds the processed
							// image.
							queueElement.Item2.Dispose();

							// A first encounter never fills _zones, so such an item always reaches
							// the else-if branch for its sound.
							if (_zones.Count > 0)
							{
								if (SoftwareSettingsManager.ImgCompare.PostCompareSettings.SoundOnDiffNotification)
								{
									PlayNotificationSound(SoftwareSettingsManager.ImgCompare.PostCompareSettings.SoundOnDiffNotificationFilename);
								}

								if(SoftwareSettingsManager.ImgCompare.PostCompareSettings.SaveComparisonResult)
								{
									SaveComparisonResults(curImg, number);
								}
							}
							else if(firstEncounter)
							{
								if (SoftwareSettingsManager.ImgCompare.PostCompareSettings.SoundOnFirstEncounterNotification)
								{
									PlayNotificationSound(SoftwareSettingsManager.ImgCompare.PostCompareSettings.SoundOnFirstEncounterNotificationFilename);
								}
							}

							// Shown only now: the UI turns the image and may change _zones, so
							// the sound and the saved result above are settled first.
							BeginInvoke(new MethodInvoker(() =>
							{
								SetDisplayData(refImg, curImg, firstEncounter, labelImage, analyzerResult, analyzerSuggestion, operatorReaction, reactionText);

								dialog.Close();

								_comparisonInProgress = false;
							}));
						}
					}
					catch (Exception exc)
					{
						// A failed item still closes the dialog and clears the busy flag;
						// otherwise the gate would never start another item.
						BeginInvoke(new MethodInvoker(() =>
						{
							dialog.Close();

							_comparisonInProgress = false;
						}));

                        _logger.Error(string.Empty, exc);
					}

					// The head is removed under the lock after handling, and the button state is
					// then recomputed with it gone.
					lock (_comparisonQueue)
					{
						_comparisonQueue.RemoveAt(0);

						OnComparisonQueueUpdated();
					}
				}
				else
				{
					Thread.Sleep(100);
				}
			}

			// Released when the loop ends, for OnClose, which blocks on it.
			_taskStoppedEvent.Set();
		}

		/// <summary>
		/// Builds a fresh analyzer on each call from the configured GUID through its parameterless
		/// constructor, applies the stored parameters and returns its zones. With no GUID, or a
		/// class that is not an IImageComparer, the conclusion stays Undefined. A null result
		/// becomes an empty list, so callers can always read Count.
		/// </summary>
		private List<Rectangle> CompareImages(ref Bitmap image1, ref Bitmap image2, out ImageComparisonConclusion conclusion)
		{
			List<Rectangle> result = null;

			conclusion = ImageComparisonConclusion.Undefined;

			if (!String.IsNullOrEmpty(SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerGuid))
			{
				var comparer = ConfigurationManager.ImageAnalyzersInfo[SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerGuid].ImageAnalyzerClass.GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as IImageComparer;

				if (comparer != null)
				{
					comparer.SetParameters(SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerParameters);
					result = comparer.CompareImages(image1, ref image2, out conclusion);
				}
			}

			return result ?? new List<Rectangle>();
		}

		/// <summary>
		/// Same lookup as CompareImages, cast to IImageAnalyzer and run on one image. Returns
		/// Undefined when no analyzer applies.
		/// </summary>
		private ImageAnalyzisConclusion AnalyzeReferenceImage(Bitmap image)
		{
			ImageAnalyzisConclusion result = ImageAnalyzisConclusion.Undefined;

			if (!String.IsNullOrEmpty(SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerGuid))
			{
				var analyzer = ConfigurationManager.ImageAnalyzersInfo[SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerGuid].ImageAnalyzerClass.GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as IImageAnalyzer;

				if (analyzer != null)
				{
					analyzer.SetParameters(SoftwareSettingsManager.ImgCompare.AnalyzerSettings.AnalyzerParameters);
					result = analyzer.AnalyzeImage(image);
				}
			}

			return result;
		}

		/// <summary>
		/// Runs from the replace button on the UI thread. It saves the copy over the reference as
		/// JPEG, then disposes it, so the action works only once. Clearing _zones makes the item
		/// count as no difference when the worker gates the next one.
		/// </summary>
		private void ReplaceReferenceWithCurrent(string refPath, Image curImg)
		{
			File.Delete(refPath);
			curImg.Save(refPath, System.Drawing.Imaging.ImageFormat.Jpeg);
			curImg.Dispose();

			_zones.Clear();
		}

		/// <summary>
		/// Puts one finished item on screen. The label image and text change only when given, so an
		/// Undefined result leaves the previous message. It takes ownership of both images: the
		/// ones shown before are disposed here, and the new ones on the next call or on close.
		/// </summary>
		private void SetDisplayData(Image refImg, Image curImg, bool firstEncounter, Image labelImage, string analyzerResult, string analyzerSuggestion, Action reaction, string reactionText)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(() =>
				{
					SetDisplayData(refImg, curImg, firstEncounter, labelImage, analyzerResult, analyzerSuggestion, reaction, reactionText);
				}));
			}
			else
			{
				if (labelImage != null)
				{
					analyzisResultLabel.Image = labelImage;
				}

				if (!String.IsNullOrEmpty(analyzerResult))
				{
					analyzisResultLabel.Text = analyzerResult;
				}

				// The label sits at index 0; a second control is the replace button left over from
				// the previous item.
				if (tableLayoutPanel3.Controls.Count == 2)
				{
					tableLayoutPanel3.Controls.RemoveAt(1);
				}

				referenceImageArea.Image?.Dispose();
				referenceImageArea.Image = refImg;
				currentImageArea.Image?.Dispose();
				currentImageArea.Image = curImg;

				// Images arrive upright for the vertical layout. OnCheckedChanged turns them when
				// the layout changes, so here they are turned only if horizontal is already
				// selected.
				if (horizontalRadioButton.Checked)
				{
					referenceImageArea.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					currentImageArea.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
				}

				if (firstEncounter)
				{
					if (SoftwareSettingsManager.ImgCompare.PostCompareSettings.HighlightOnFirstEncounter)
					{
						referenceImageGroupBox.BackColor = Color.Gold;
						currentImageGroupBox.BackColor = Color.Gold;

						analyzisResultLabel.Image = Resources.ok;
						analyzisResultLabel.Text = "Первый проезд";
					}
				}
				else
				{
					// reaction is set only for the two "replace reference" verdicts. Outside learn
					// mode no button is offered and the frames turn indigo.
					if (reaction != null)
					{
						if (SoftwareSettingsManager.ImgCompare.AnalyzerSettings.LearnMode)
						{
							analyzisResultLabel.Text = $"{analyzerResult} {analyzerSuggestion}";

						var reactionButton = new Button()
						{
								Text = reactionText,
							Anchor = AnchorStyles.Left,
							AutoSize = true,
							AutoSizeMode = AutoSizeMode.GrowAndShrink,
							Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)))
						};

						reactionButton.Click += (o, e) =>
						{
							reaction();

							reactionButton.Enabled = false;

							referenceImageGroupBox.BackColor = SystemColors.Control;
							currentImageGroupBox.BackColor = SystemColors.Control;

							analyzisResultLabel.Image = Resources.ok;
							analyzisResultLabel.Text = "Анализ успешно завершен";

							tableLayoutPanel3.Controls.RemoveAt(1);
						};

						// A pending replace offer counts as a difference, so the next item waits
						// according to ActionOnDiff. The worker has already decided on sound and
						// saving, and waits for this before the next item.
						_zones.Add(new Rectangle());

						tableLayoutPanel3.Controls.Add(reactionButton);
							tableLayoutPanel3.SetRow(reactionButton, 0);
							tableLayoutPanel3.SetColumn(reactionButton, 2);

							referenceImageGroupBox.BackColor = Color.Red;
							currentImageGroupBox.BackColor = Color.Red;
						}
						else
						{
							referenceImageGroupBox.BackColor = Color.Indigo;
							currentImageGroupBox.BackColor = Color.Indigo;
						}
					}
					else
					{
						if (_zones.Count > 0)
						{
							referenceImageGroupBox.BackColor = SoftwareSettingsManager.ImgCompare.AnalyzerSettings.LearnMode ? SystemColors.Control : Color.Red;
							currentImageGroupBox.BackColor = SoftwareSettingsManager.ImgCompare.AnalyzerSettings.LearnMode ? SystemColors.Control : Color.Red;

							// A lone empty rectangle is the marker for an unusable image. Outside
							// learn mode it is dropped, so the next item gates by ActionOnNoDiff
							// rather than waiting as after a real difference.
							if (_zones.Count == 1)
							{
								var zone = _zones[0];

								if (zone.IsEmpty && (!SoftwareSettingsManager.ImgCompare.AnalyzerSettings.LearnMode))
								{
									_zones.Clear();
								}
							}
						}
						else
						{
							referenceImageGroupBox.BackColor = SystemColors.Control;
							currentImageGroupBox.BackColor = SystemColors.Control;

							analyzisResultLabel.Image = Resources.ok;
							analyzisResultLabel.Text = "Анализ успешно завершен";
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs on the worker. Draws the current _zones on a copy, leaving curImg without them for
		/// display. The file name is the number plus local time down to seconds, in the pattern
		/// number_dd_MM_yyyy_HH_mm_ss.jpg.
		/// </summary>
		private void SaveComparisonResults(Bitmap curImg, string number)
        {
            Directory.CreateDirectory(_comparisonDir);

            using (var img = new Bitmap(curImg))
            {
                img.DrawRectanglesOnBitmap(_zones);

                img.Save(Path.Combine(_comparisonDir, String.Format("{0}_{1:dd_MM_yyyy_HH_mm_ss}.jpg", number, DateTime.Now)), System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

		/// <summary>
		/// A rooted path is used as given. A relative name is looked up first next to the
		/// executable, then in the Windows Media folder; if neither exists, nothing plays. For
		/// "chime.wav" the candidates are StartupPath\chime.wav and %windir%\Media\chime.wav.
		/// </summary>
		private void PlayNotificationSound(string filename)
		{
			if (_player.playState != WMPLib.WMPPlayState.wmppsStopped)
			{
				_player.controls.stop();
			}

            string url = string.Empty;

            if (Path.IsPathRooted(filename))
            {
                url = filename;
            }
			else
			{
				var path = Application.StartupPath + "\\" + filename;

				if (File.Exists(path))
				{
                    url = path;
				}
				else
				{
					path = Environment.GetEnvironmentVariable("windir") + "\\Media\\" + filename;

					if (File.Exists(path))
					{
                        url = path;
					}
				}
			}

			if (!String.IsNullOrEmpty(url))
			{
                _player.URL = url;
                _player.controls.play();
			}
		}

		/// <summary>
		/// Saves the layout, then stops the worker: the flag ends the loop, and WaitOne blocks the
		/// UI thread until the loop has left, before the queued bitmaps are disposed. The worker
		/// posts to the UI only with BeginInvoke, so it never waits on the blocked thread. Clearing
		/// _instance lets ShowInstance build a new form next time.
		/// </summary>
		private void OnClose(object sender, FormClosedEventArgs e)
		{
            SoftwareSettingsManager.UpdateFormLayoutSettings(0, "CompareView", this);

            if (_comparisonTask != null)
			{
				_stopComparisonTask = true;

				_taskStoppedEvent.WaitOne();

				_comparisonTask = null;
			}

			lock (_comparisonQueue)
			{
				foreach (var pair in _comparisonQueue)
				{
					pair.Item2.Dispose();
				}

				_comparisonQueue.Clear();
				}

				currentImageArea.Image?.Dispose();
				currentImageArea.Image = null;

				referenceImageArea.Image?.Dispose();
				referenceImageArea.Image = null;

				_instance = null;
			}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			}

		/// <summary>
		/// "Next comparison" sets _forceNext, which the worker sees on its next poll and which
		/// starts the head item whatever the post-compare action says. The copy button puts the
		/// displayed number on the clipboard.
		/// </summary>
		private void OnButtonClick(object sender, EventArgs e)
		{
			if (sender == nextComparisonButton)
			{
				_forceNext = true;
			}
			else if (sender == copyToClipboardButton)
			{
				Clipboard.SetText(numberField.Text);
			}
		}

		/// <summary>
		/// Wired only to the vertical button; both radio buttons share one group, so its
		/// CheckedChanged fires on a change in either direction. Vertical places the boxes side by
		/// side over rows 2 and 3 and turns the images back by 270 degrees. Horizontal stacks them
		/// in rows 2 and 3 across both columns and turns them by 90. Refresh repaints because
		/// RotateFlip changes the bitmap in place.
		/// </summary>
		private void OnCheckedChanged(object sender, EventArgs e)
		{
			if (sender == verticalRadioButton)
			{
				if (verticalRadioButton.Checked)
				{
					mainPanel.SetRow(referenceImageGroupBox, 2);
					mainPanel.SetRowSpan(referenceImageGroupBox, 2);
					mainPanel.SetColumn(referenceImageGroupBox, 0);
					mainPanel.SetColumnSpan(referenceImageGroupBox, 1);

					referenceImageArea.Image?.RotateFlip(RotateFlipType.Rotate270FlipNone);

					mainPanel.SetRow(currentImageGroupBox, 2);
					mainPanel.SetRowSpan(currentImageGroupBox, 2);
					mainPanel.SetColumn(currentImageGroupBox, 1);
					mainPanel.SetColumnSpan(currentImageGroupBox, 1);

					currentImageArea.Image?.RotateFlip(RotateFlipType.Rotate270FlipNone);
				}
				else
				{
					mainPanel.SetRow(referenceImageGroupBox, 2);
					mainPanel.SetRowSpan(referenceImageGroupBox, 1);
					mainPanel.SetColumn(referenceImageGroupBox, 0);
					mainPanel.SetColumnSpan(referenceImageGroupBox, 2);

					referenceImageArea.Image?.RotateFlip(RotateFlipType.Rotate90FlipNone);

					mainPanel.SetRow(currentImageGroupBox, 3);
					mainPanel.SetRowSpan(currentImageGroupBox, 1);
					mainPanel.SetColumn(currentImageGroupBox, 0);
					mainPanel.SetColumnSpan(currentImageGroupBox, 2);

					currentImageArea.Image?.RotateFlip(RotateFlipType.Rotate90FlipNone);
				}

				mainPanel.Refresh();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a two-column grid with rows for the orientation choice, the number and copy
		/// button, two 50% image rows, a 100-pixel result row and the next-comparison button. The
		/// number field is disabled and only displays. The next button starts disabled until a
		/// queue update enables it.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainPanel = new TableLayoutPanel();
			this.orientationGroupBox = new GroupBox();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.horizontalRadioButton = new RadioButton();
			this.verticalRadioButton = new RadioButton();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.label1 = new Label();
			this.numberField = new TextBox();
			this.copyToClipboardButton = new Button();
			this.referenceImageGroupBox = new GroupBox();
			this.referenceImageArea = new PictureBox();
			this.currentImageGroupBox = new GroupBox();
			this.currentImageArea = new PictureBox();
			this.imageAnalyzerResultGroupBox = new GroupBox();
			this.tableLayoutPanel3 = new TableLayoutPanel();
			this.analyzisResultLabel = new Label();
			this.nextComparisonButton = new Button();
			this.mainPanel.SuspendLayout();
			this.orientationGroupBox.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.referenceImageGroupBox.SuspendLayout();
			((ISupportInitialize)(this.referenceImageArea)).BeginInit();
			this.currentImageGroupBox.SuspendLayout();
			((ISupportInitialize)(this.currentImageArea)).BeginInit();
			this.imageAnalyzerResultGroupBox.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.ColumnCount = 2;
			this.mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.mainPanel.Controls.Add(this.orientationGroupBox, 0, 0);
			this.mainPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
			this.mainPanel.Controls.Add(this.copyToClipboardButton, 1, 1);
			this.mainPanel.Controls.Add(this.referenceImageGroupBox, 0, 2);
			this.mainPanel.Controls.Add(this.currentImageGroupBox, 1, 2);
			this.mainPanel.Controls.Add(this.imageAnalyzerResultGroupBox, 0, 4);
			this.mainPanel.Controls.Add(this.nextComparisonButton, 0, 5);
			this.mainPanel.Dock = DockStyle.Fill;
			this.mainPanel.Location = new Point(0, 0);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.RowCount = 6;
			this.mainPanel.RowStyles.Add(new RowStyle());
			this.mainPanel.RowStyles.Add(new RowStyle());
			this.mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
			this.mainPanel.RowStyles.Add(new RowStyle());
			this.mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.mainPanel.Size = new Size(545, 701);
			this.mainPanel.TabIndex = 0;
			// 
			// orientationGroupBox
			// 
			this.orientationGroupBox.AutoSize = true;
			this.orientationGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.mainPanel.SetColumnSpan(this.orientationGroupBox, 2);
			this.orientationGroupBox.Controls.Add(this.tableLayoutPanel1);
			this.orientationGroupBox.Dock = DockStyle.Fill;
			this.orientationGroupBox.Location = new Point(3, 3);
			this.orientationGroupBox.Name = "orientationGroupBox";
			this.orientationGroupBox.Size = new Size(539, 42);
			this.orientationGroupBox.TabIndex = 7;
			this.orientationGroupBox.TabStop = false;
			this.orientationGroupBox.Text = "Ориентация изображений";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.horizontalRadioButton, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.verticalRadioButton, 1, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.Size = new Size(533, 23);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// horizontalRadioButton
			// 
			this.horizontalRadioButton.Anchor = AnchorStyles.None;
			this.horizontalRadioButton.AutoSize = true;
			this.horizontalRadioButton.Location = new Point(79, 3);
			this.horizontalRadioButton.Name = "horizontalRadioButton";
			this.horizontalRadioButton.Size = new Size(108, 17);
			this.horizontalRadioButton.TabIndex = 0;
			this.horizontalRadioButton.Text = "Горизонтальная";
			this.horizontalRadioButton.UseVisualStyleBackColor = true;
			// 
			// verticalRadioButton
			// 
			this.verticalRadioButton.Anchor = AnchorStyles.None;
			this.verticalRadioButton.AutoSize = true;
			this.verticalRadioButton.Checked = true;
			this.verticalRadioButton.Location = new Point(351, 3);
			this.verticalRadioButton.Name = "verticalRadioButton";
			this.verticalRadioButton.Size = new Size(97, 17);
			this.verticalRadioButton.TabIndex = 1;
			this.verticalRadioButton.TabStop = true;
			this.verticalRadioButton.Text = "Вертикальная";
			this.verticalRadioButton.UseVisualStyleBackColor = true;
			this.verticalRadioButton.CheckedChanged += new EventHandler(this.OnCheckedChanged);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.numberField, 1, 0);
			this.tableLayoutPanel2.Location = new Point(2, 50);
			this.tableLayoutPanel2.Margin = new Padding(2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new Size(268, 24);
			this.tableLayoutPanel2.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Location = new Point(2, 5);
			this.label1.Margin = new Padding(2);
			this.label1.Name = "label1";
			this.label1.Size = new Size(146, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Номер объекта сравнения:";
			// 
			// numberField
			// 
			this.numberField.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.numberField.Enabled = false;
			this.numberField.Location = new Point(152, 2);
			this.numberField.Margin = new Padding(2);
			this.numberField.Name = "numberField";
			this.numberField.Size = new Size(114, 20);
			this.numberField.TabIndex = 1;
			// 
			// copyToClipboardButton
			// 
			this.copyToClipboardButton.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.copyToClipboardButton.BackColor = SystemColors.ControlDark;
			this.copyToClipboardButton.FlatStyle = FlatStyle.Flat;
			this.copyToClipboardButton.Location = new Point(274, 50);
			this.copyToClipboardButton.Margin = new Padding(2);
			this.copyToClipboardButton.Name = "copyToClipboardButton";
			this.copyToClipboardButton.Size = new Size(269, 23);
			this.copyToClipboardButton.TabIndex = 4;
			this.copyToClipboardButton.Text = "Скопировать в буфер обмена";
			this.copyToClipboardButton.UseVisualStyleBackColor = false;
			this.copyToClipboardButton.Click += new EventHandler(this.OnButtonClick);
			// 
			// referenceImageGroupBox
			// 
			this.referenceImageGroupBox.Controls.Add(this.referenceImageArea);
			this.referenceImageGroupBox.Dock = DockStyle.Fill;
			this.referenceImageGroupBox.Location = new Point(3, 79);
			this.referenceImageGroupBox.Name = "referenceImageGroupBox";
			this.mainPanel.SetRowSpan(this.referenceImageGroupBox, 2);
			this.referenceImageGroupBox.Size = new Size(266, 490);
			this.referenceImageGroupBox.TabIndex = 0;
			this.referenceImageGroupBox.TabStop = false;
			this.referenceImageGroupBox.Text = "Эталонное изображение";
			// 
			// referenceImageArea
			// 
			this.referenceImageArea.Dock = DockStyle.Fill;
			this.referenceImageArea.Location = new Point(3, 16);
			this.referenceImageArea.Name = "referenceImageArea";
			this.referenceImageArea.Size = new Size(260, 471);
			this.referenceImageArea.SizeMode = PictureBoxSizeMode.StretchImage;
			this.referenceImageArea.TabIndex = 0;
			this.referenceImageArea.TabStop = false;
			// 
			// currentImageGroupBox
			// 
			this.currentImageGroupBox.Controls.Add(this.currentImageArea);
			this.currentImageGroupBox.Dock = DockStyle.Fill;
			this.currentImageGroupBox.Location = new Point(275, 79);
			this.currentImageGroupBox.Name = "currentImageGroupBox";
			this.mainPanel.SetRowSpan(this.currentImageGroupBox, 2);
			this.currentImageGroupBox.Size = new Size(267, 490);
			this.currentImageGroupBox.TabIndex = 1;
			this.currentImageGroupBox.TabStop = false;
			this.currentImageGroupBox.Text = "Текущее изображение";
			// 
			// currentImageArea
			// 
			this.currentImageArea.Dock = DockStyle.Fill;
			this.currentImageArea.Location = new Point(3, 16);
			this.currentImageArea.Name = "currentImageArea";
			this.currentImageArea.Size = new Size(261, 471);
			this.currentImageArea.SizeMode = PictureBoxSizeMode.StretchImage;
			this.currentImageArea.TabIndex = 0;
			this.currentImageArea.TabStop = false;
			this.currentImageArea.Paint += new PaintEventHandler(this.OnPaint);
			// 
			// imageAnalyzerResultGroupBox
			// 
			this.imageAnalyzerResultGroupBox.AutoSize = true;
			this.imageAnalyzerResultGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.mainPanel.SetColumnSpan(this.imageAnalyzerResultGroupBox, 2);
			this.imageAnalyzerResultGroupBox.Controls.Add(this.tableLayoutPanel3);
			this.imageAnalyzerResultGroupBox.Dock = DockStyle.Fill;
			this.imageAnalyzerResultGroupBox.Location = new Point(3, 575);
			this.imageAnalyzerResultGroupBox.Name = "imageAnalyzerResultGroupBox";
			this.imageAnalyzerResultGroupBox.Size = new Size(539, 94);
			this.imageAnalyzerResultGroupBox.TabIndex = 6;
			this.imageAnalyzerResultGroupBox.TabStop = false;
			this.imageAnalyzerResultGroupBox.Text = "Результат работы анализатора";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.analyzisResultLabel, 0, 0);
			this.tableLayoutPanel3.Dock = DockStyle.Fill;
			this.tableLayoutPanel3.Location = new Point(3, 16);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel3.Size = new Size(533, 75);
			this.tableLayoutPanel3.TabIndex = 0;
			// 
			// analyzisResultLabel
			// 
			this.analyzisResultLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.analyzisResultLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.analyzisResultLabel.ImageAlign = ContentAlignment.MiddleLeft;
			this.analyzisResultLabel.Location = new Point(3, 3);
			this.analyzisResultLabel.Margin = new Padding(3);
			this.analyzisResultLabel.Name = "analyzisResultLabel";
			this.analyzisResultLabel.Size = new Size(527, 69);
			this.analyzisResultLabel.TabIndex = 0;
			this.analyzisResultLabel.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// nextComparisonButton
			// 
			this.nextComparisonButton.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.nextComparisonButton.BackColor = SystemColors.ControlDark;
			this.mainPanel.SetColumnSpan(this.nextComparisonButton, 2);
			this.nextComparisonButton.Enabled = false;
			this.nextComparisonButton.FlatStyle = FlatStyle.Flat;
			this.nextComparisonButton.Location = new Point(3, 675);
			this.nextComparisonButton.Name = "nextComparisonButton";
			this.nextComparisonButton.Size = new Size(539, 23);
			this.nextComparisonButton.TabIndex = 3;
			this.nextComparisonButton.Text = "Следующее сравнение";
			this.nextComparisonButton.UseVisualStyleBackColor = false;
			this.nextComparisonButton.Click += new EventHandler(this.OnButtonClick);
			// 
			// ImageCompareForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(102, 102, 102);
			this.ClientSize = new Size(545, 701);
			this.Controls.Add(this.mainPanel);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "ImageCompareForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Сравнение с эталоном";
			this.TopMost = true;
			this.FormClosed += new FormClosedEventHandler(this.OnClose);
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			this.orientationGroupBox.ResumeLayout(false);
			this.orientationGroupBox.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.referenceImageGroupBox.ResumeLayout(false);
			((ISupportInitialize)(this.referenceImageArea)).EndInit();
			this.currentImageGroupBox.ResumeLayout(false);
			((ISupportInitialize)(this.currentImageArea)).EndInit();
			this.imageAnalyzerResultGroupBox.ResumeLayout(false);
			this.imageAnalyzerResultGroupBox.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
