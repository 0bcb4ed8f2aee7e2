/*
 * A WinForms user control that shows a bottom-view image with playback, part and search controls,
 * and turns user actions into events for its owner to handle. The owner pushes data in through the
 * public methods: side images, part counts, player state and load start or end, each marshalled to
 * the UI thread with BeginInvoke when needed. Left, center and right images are kept as copies,
 * and the picture box always shows a further copy of the one picked by the angle track bar. Mouse
 * wheel zoom goes through ZoomManager and ZoomFactor, a left-button press opens a magnifier, and
 * each repaint asks subscribers for the progress, the red line and any overlays.
 */
using DorvaFen.Core.Classes.Events.GUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Forms.Components
{
    public partial class BottomImagePanel : UserControl
    {
        /// <summary>
        /// Track bar value that SetBottomImage restores when a center image arrives; the track bar
        /// runs from -1 to 1.
        /// </summary>
        private const int DEFAULT_ANGLE_TRACKBAR_POSITION = 0;

        /// <summary>
        /// Stored originals for each view position, owned by this control and disposed in Clear;
        /// the picture box never shows them directly, only copies of them.
        /// </summary>
        protected Image BottomCenterImage;
        protected Image BottomLeftImage;
        protected Image BottomRightImage;
        /// <summary>
        /// Non-null only while the left button is held on an unzoomed image; HandlePaint skips all
        /// overlays while it is set.
        /// </summary>
        protected MagnifierForm MagnifierForm;
        /// <summary>
        /// Number of wheel notches zoomed in; 0 means the whole image is shown, and
        /// HandleMouseWheel never leaves it below 0.
        /// </summary>
        protected int ZoomFactor;
        /// <summary>
        /// Readonly and created last in the constructor, after the picture box exists, since it is
        /// built around that picture box.
        /// </summary>
        protected readonly ZoomManager ZoomManager;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при выборе пункта меню \"Редактировать обрезку\"")]
        public event EventHandler<BottomImagePosition> CropEditRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при выборе пункта меню \"Редактировать номер\"")]
        public event EventHandler NumberEditRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при выборе пункта меню \"Сравнить с эталоном\"")]
        public event EventHandler ReferenceImageCompareRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при выборе пункта меню \"Установить изображение как эталон\"")]
        public event EventHandler SetImageAsReferenceRequsted;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Предыдущий кадр\"")]
        public event EventHandler PrevFrameButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Следующий кадр\"")]
        public event EventHandler NextFrameButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Первый кадр в записи\"")]
        public event EventHandler FirstFrameButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Последний кадр в записи\"")]
        public event EventHandler LastFrameButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Начать воспроизведение записи\"")]
        public event EventHandler PlayButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Начать воспроизведение записи в обратную сторону\"")]
        public event EventHandler ReversePlayButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Остановить воспроизведение\"")]
        public event EventHandler StopPlayButtonPressed;

        /// <summary>
        /// Carries a value inside the bar's Minimum..Maximum range, computed from the click's X
        /// position in HandleProgressBarClicked.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при клике мышью по индикатору прогресса воспроизведения записи")]
        public event EventHandler<int> ProgressChanged;

        /// <summary>
        /// Carries the selected combo index, not the multiplier: index 2 stands for "x4".
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при выборе скорости воспроизведения")]
        public event EventHandler<int> PlaybackSpeedChanged;

        /// <summary>
        /// Subscribers fill the args with the date range, the current date and the numbers that
        /// UpdateRecordSearchControls then loads into the search panel.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопки \"Искать записи\"")]
        public event EventHandler<EnableRecordSearchEventArgs> EnableRecordSearchButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при нажатии кнопок \"Поиск записи по времени\" и \"Поиск записи по номеру\"")]
        public event EventHandler<RecordSearchEventArgs> RecordSearchButtonPressed;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при изменении значения AngleTrackBar-а отвечающего за вывод изображений днища с разных сторон")]
        public event EventHandler<BottomImagePosition> SelectedBottomImageChanged;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при изменении значения partScrollBar-а отвечающего за вывод части изображения днища")]
        public event EventHandler<int> SelectedPartChanged;

        /// <summary>
        /// Subscribers set IsNavigationAllowed, which picks the cross or the arrow cursor on mouse
        /// enter.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при запросе на начало навигации по изображению днища")]
        public event EventHandler<NavigationStartEventArgs> NavigationStartRequested;

        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает при запросе на завршение навигации по изображению днища")]
        public event EventHandler<NavigationEndEventArgs> NavigationEndRequested;

        /// <summary>
        /// Subscribers may set Canceled to stop the magnifier from following the cursor on that
        /// move.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает в процессе навигации по изображению днища")]
        public event EventHandler<NavigationInProgressEventArgs> NavigationInProgress;

        /// <summary>
        /// Raised on every repaint; subscribers fill the progress, the line position and the
        /// overlays that HandlePaint draws.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Возникает в процессе обновления изображения днища")]
        public event EventHandler<ImageRedrawEventArgs> BottomImageRedrawing;

        /// <summary>
        /// Builds the designer controls, applies the vehicle type, and sets the speed combo to "x1"
        /// before any subscriber can be attached, so that first selection raises no
        /// PlaybackSpeedChanged handlers.
        /// </summary>
        public BottomImagePanel(RenderGuiInitializeArgs args)
        {
            InitializeComponent();

            // The designer wires no MouseWheel handler for the picture box, so zooming is hooked
            // up here.
            bottomViewImageArea.MouseWheel += OnMouseWheel;

            ProcessInitializeArgs(args);

            InitToolTips();

            playbackSpeedSelectionComboBox.SelectedIndex = 0;
            ZoomManager = new ZoomManager(bottomViewImageArea);
        }

        /// <summary>
        /// Only a Train vehicle type shows the search button and the number edit item, and only
        /// Auto shows the crop edit item; any other type hides all three. With null
        /// AppInitializeArgs the designer defaults stay.
        /// </summary>
        public void ProcessInitializeArgs(RenderGuiInitializeArgs args)
        {
            if(args.AppInitializeArgs != null)
            {
                enableRecordSearchButton.Visible = args.AppInitializeArgs.VehicleType == TargetVehicleType.Train;
                editNumberMenuItem.Visible = args.AppInitializeArgs.VehicleType == TargetVehicleType.Train;
                editCropMenuItem.Visible = args.AppInitializeArgs.VehicleType == TargetVehicleType.Auto;
            }
        }

        /// <summary>
        /// Visibility is set only here or hidden by ChangeMaxPartCount and Clear; HandleScroll
        /// ignores a hidden bar.
        /// </summary>
        public void ChangePartScrollBarVisibility(object sender, bool isVisible)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ChangePartScrollBarVisibility(sender, isVisible)));
                return;
            }
            partsScrollBar.Visible = isVisible;
        }

        /// <summary>
        /// Nothing changes when the bar is hidden or already at the value. Setting Value from code
        /// does not raise Scroll, so this does not send SelectedPartChanged back; the value must
        /// lie within the bar's range of Minimum (1) to Maximum.
        /// </summary>
        public void ChangeSelectedPartNumber(object sender, int newValue)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ChangeSelectedPartNumber(sender, newValue)));
                return;
            }
            if(!partsScrollBar.Visible || partsScrollBar.Value == newValue) { return; }
            partsScrollBar.Value = newValue;
        }

        /// <summary>
        /// A count of 0 or 1 hides the bar, but a larger count does not show it; that is left to
        /// ChangePartScrollBarVisibility.
        /// </summary>
        public void ChangeMaxPartCount(object sender, int maxCountValue)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ChangeMaxPartCount(sender, maxCountValue)));
                return;
            }
            partsScrollBar.Maximum = maxCountValue;
            if(maxCountValue <= 1) { partsScrollBar.Visible = false; }
        }

        /// <summary>
        /// A null image is ignored. Each image is copied into the matching field, so the caller
        /// keeps ownership of img.
        /// </summary>
        public void SetBottomImage(Image img, BottomImagePosition position)
        {
            if(img == null) { return; }
            // Queued behind a Clear queued earlier, on a copy, since the caller may dispose img.
            if(InvokeRequired)
            {
                var copy = new Bitmap(img);
                BeginInvoke(new MethodInvoker(() => { SetBottomImage(copy, position); copy.Dispose(); }));
                return;
            }

            // Receiving either side image shows the angle track bar, which Clear hides again.
            switch(position)
            {
                case BottomImagePosition.Left:
                    BottomLeftImage = new Bitmap(img);
                    SetAngleTrackBarVisible(true);
                    break;
                case BottomImagePosition.Center:
                    BottomCenterImage = new Bitmap(img);
                    break;
                case BottomImagePosition.Right:
                    BottomRightImage = new Bitmap(img);
                    SetAngleTrackBarVisible(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(position), position, null);
            }

            // Only the center image triggers a display update: the track bar is moved back to its
            // default, which reloads the picture box.
            if(position != BottomImagePosition.Center) { return; }
            //выбираем видимую картинку в picturebox-е
            ResetAngleTrackBarToDefault();
        }

        /// <summary>
        /// Hands out the stored center image itself, not a copy, so a receiver that keeps it past
        /// the next Clear holds a disposed image.
        /// </summary>
        public void SaveBottomImage(object sender, MilestoneSaveRequestEventArgs args)
        {
            args.Image = BottomCenterImage;
        }

        /// <summary>
        /// Repaints at once, which raises BottomImageRedrawing and redraws progress and overlays.
        /// </summary>
        public void RefreshBottomImage(object sender, EventArgs args)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => RefreshBottomImage(sender, args)));
                return;
            }
            bottomViewImageArea.Refresh();
        }

        public void ClearData(object sender, EventArgs args)
        {
            Clear();
        }

        /// <summary>
        /// The exception message is appended directly after descr; with a null exception the box
        /// shows descr alone.
        /// </summary>
        public void OnErrorOccured(string descr, Exception exception)
        {
            StringBuilder errStr = new StringBuilder(descr);
            errStr.Append(exception?.Message);
            MessageBox.Show(this, errStr.ToString(), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The checks run in order, so a frame that is both first and last in its only part gets
        /// the first-frame layout. During playback every control except Stop is disabled, including
        /// the track bar and the search button; outside the record bounds everything is disabled.
        /// </summary>
        public void OnPlayerControlsStateChanged(object sender, PlayerControlsStateChangedEventArgs args)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnPlayerControlsStateChanged(sender, args)));
                return;
            }
            //Для первого кадра в проезде
            if(args.IsFirstFrame && args.IsItFirstPart)
            {
                firstFrameButton.Enabled = false;
                prevFrameButton.Enabled = false;
                reversePlayButton.Enabled = false;
                stopButton.Enabled = false;
                playButton.Enabled = true;
                nextFrameButton.Enabled = true;
                lastFrameButton.Enabled = true;
                enableRecordSearchButton.Enabled = true;
                angleTrackBar.Enabled = true;
                return;
            }
            //Для последнего кадра в проезде
            if(args.IsLastFrame && args.IsItLastPart)
            {
                firstFrameButton.Enabled = true;
                prevFrameButton.Enabled = true;
                reversePlayButton.Enabled = true;
                stopButton.Enabled = false;
                playButton.Enabled = false;
                nextFrameButton.Enabled = false;
                lastFrameButton.Enabled = false;
                enableRecordSearchButton.Enabled = true;
                angleTrackBar.Enabled = true;
                return;
            }
            //Если кадр в проезде
            if(args.IsIndxInRecordBounds)
            {
                if(args.PlaybackStarted)
                {   //Воспроизведение
                    firstFrameButton.Enabled = false;
                    prevFrameButton.Enabled = false;
                    reversePlayButton.Enabled = false;
                    stopButton.Enabled = true;
                    playButton.Enabled = false;
                    nextFrameButton.Enabled = false;
                    lastFrameButton.Enabled = false;
                    enableRecordSearchButton.Enabled = false;
                    angleTrackBar.Enabled = false;
                    return;
                }
                //Пауза
                firstFrameButton.Enabled = true;
                prevFrameButton.Enabled = true;
                reversePlayButton.Enabled = true;
                stopButton.Enabled = false;
                playButton.Enabled = true;
                nextFrameButton.Enabled = true;
                lastFrameButton.Enabled = true;
                enableRecordSearchButton.Enabled = true;
                angleTrackBar.Enabled = true;
                return;
            }
            //Заглушка
            firstFrameButton.Enabled = false;
            prevFrameButton.Enabled = false;
            reversePlayButton.Enabled = false;
            stopButton.Enabled = false;
            playButton.Enabled = false;
            nextFrameButton.Enabled = false;
            lastFrameButton.Enabled = false;
            enableRecordSearchButton.Enabled = false;
            angleTrackBar.Enabled = false;
        }

        /// <summary>
        /// The context menu stays disabled from the start of a load until OnDataLoadFinished, so
        /// crop, number and reference actions cannot run on half-loaded data.
        /// </summary>
        public void OnDataLoadStarted(object sender, bool b)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnDataLoadStarted(sender, b)));
                return;
            }

            referenceImageMenu.Enabled = false;
        }

        public void OnDataLoadFinished(object sender, EventArgs e)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnDataLoadFinished(sender, e)));
                return;
            }

            referenceImageMenu.Enabled = true;
        }

        /// <summary>
        /// Обработчик нажатия кнопок управления воспроизведением записи
        /// </summary>
        /// <param name="sender">Кнопка, на которую произведен щелчок</param>
        /// <param name="e"></param>
        protected virtual void HandleRecordControlButtonClick(object sender, EventArgs e)
        {
            if(sender == firstFrameButton)
            {
                FirstFrameButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == lastFrameButton)
            {
                LastFrameButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == prevFrameButton)
            {
                PrevFrameButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == reversePlayButton)
            {
                ReversePlayButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == stopButton)
            {
                StopPlayButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == playButton)
            {
                PlayButtonPressed?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == nextFrameButton)
            {
                NextFrameButtonPressed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки вызова панели поиска записей
        /// </summary>
        /// <param name="sender">Кнопка, на которую произведен щелчок</param>
        /// <param name="e"></param>
        protected virtual void HandleEnableRecordSearchButtonClick(object sender, EventArgs e)
        {
            if(enableRecordSearchButton.Checked)
            {
                UpdateRecordSearchControls();
            }
            recordSearchPanel.Visible = enableRecordSearchButton.Checked;
        }

        /// <summary>
        /// Обработчик нажатия кнопок поиска записи
        /// </summary>
        /// <param name="sender">Кнопка, на которую произведен щелчок</param>
        /// <param name="e"></param>
        protected virtual void HandleRecordSearchButtonClick(object sender, EventArgs e)
        {
            RecordSearchEventArgs args = new RecordSearchEventArgs();
            if(sender == searchByDateTimeButton)
            {
                args.RecordDT = recordDTPicker.Value;
            }
            else
            {
                if(sender == searchByNumberButton && numbersComboBox.SelectedIndex >= 0)
                {
                    args.Number = numbersComboBox.Text;
                    args.NumberIdx = numbersComboBox.SelectedIndex;
                }
            }
            RecordSearchButtonPressed?.Invoke(this, args);
        }

        /// <summary>
        /// Each item raises its own event; handlers run synchronously, so the work after an event
        /// runs once the subscriber has returned.
        /// </summary>
        protected virtual void HandleMenuItemClick(object sender, EventArgs e)
        {
            if(sender == setAsReferenceImageMenuItem)
            {
                SetImageAsReferenceRequsted?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == compareWithReferenceImageMenuItem)
            {
                ReferenceImageCompareRequested?.Invoke(this, EventArgs.Empty);
                return;
            }
            if(sender == editNumberMenuItem)
            {
                NumberEditRequested?.Invoke(this, EventArgs.Empty);
                //После того, как редактирование закончено панель поиска выводится с актуальными номерами,
                //независимо от того, что в ней стояло перед сохранением
                UpdateRecordSearchControls();
                return;
            }
            if(sender == editCropMenuItem)
            {
                //Получаем параметры для вырезания изображения
                BottomImagePosition imgPosition = (BottomImagePosition)angleTrackBar.Value;
                CropEditRequested?.Invoke(this, imgPosition);
            }
        }

        /// <summary>
        /// The magnifier opens only on an unzoomed image. Refresh is called after MagnifierForm is
        /// set, so HandlePaint returns early and the picture box is redrawn without the red line
        /// and overlays.
        /// </summary>
        protected virtual void HandleMouseDown(object sender, MouseEventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }
            if(e.Button == MouseButtons.Left)
            {
                if(ZoomFactor == 0)
                {
                    MagnifierForm = new MagnifierForm(bottomViewImageArea, e.Location);
                    bottomViewImageArea.Refresh();
                    MagnifierForm.Show(bottomViewImageArea);
                }
            }
        }

        /// <summary>
        /// Releasing the left button closes and drops the magnifier, which lets HandlePaint draw
        /// overlays again; a right click opens the reference image menu at the click point.
        /// </summary>
        protected virtual void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }
            switch(e.Button)
            {
                case MouseButtons.Left:
                    MagnifierForm?.Close();
                    MagnifierForm?.Dispose();
                    MagnifierForm = null;
                    break;
                case MouseButtons.Right:
                    referenceImageMenu.Show(bottomViewImageArea, e.Location);
                    break;
            }
        }

        /// <summary>
        /// Subscribers get the cursor X together with the zoom start and zoom width, so they can
        /// place the position inside the full image rather than in the visible slice.
        /// </summary>
        protected virtual void HandleMouseMove(object sender, MouseEventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }
            NavigationInProgressEventArgs args = new NavigationInProgressEventArgs()
            {
                Canceled = false,
                CurrentLineOffset = ZoomManager.CurrentZoomStart,
                CurrentLine = e.X,
                AreaWidth = bottomViewImageArea.Width,
                CurrentImageWidth = ZoomManager.CurrentZoomWidth
            };
            NavigationInProgress?.Invoke(this, args);

            if(args.Canceled) { return; }
            if(e.Button == MouseButtons.Left)
            {
                MagnifierForm?.SetLocation(e.Location);
            }
        }

        /// <summary>
        /// The picture box takes focus here so that wheel events reach it and zooming works without
        /// a click.
        /// </summary>
        protected virtual void HandleMouseEnter(object sender, EventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }
            bottomViewImageArea.Focus();
            NavigationStartEventArgs args = new NavigationStartEventArgs();
            NavigationStartRequested?.Invoke(this, args);
            bottomViewImageArea.Cursor = args.IsNavigationAllowed ? Cursors.Cross : Cursors.Arrow;
        }

        /// <summary>
        /// The arrow cursor is restored before the end is reported; subscribers decide whether a
        /// repaint is needed to remove the navigation line.
        /// </summary>
        protected virtual void HandleMouseLeave(object sender, EventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }
            bottomViewImageArea.Cursor = Cursors.Arrow;
            NavigationEndEventArgs args = new NavigationEndEventArgs();
            NavigationEndRequested?.Invoke(this, args);
            if(args.IsRefreshRequired)
            {
                bottomViewImageArea.Refresh();
            }
        }

        /// <summary>
        /// One wheel notch is 120 delta units, so turnsCount counts notches. Zooming in delegates
        /// to ZoomManager around the cursor X; coming back to ZoomFactor 0 resets ZoomManager and
        /// shows a fresh copy of the stored image.
        /// </summary>
        protected virtual void HandleMouseWheel(object sender, MouseEventArgs e)
        {
            if(sender != bottomViewImageArea || bottomViewImageArea.Image == null) { return; }

            Image curImage = GetCurrentImage();
            if(curImage == null) { return; }

            int turnsCount = e.Delta / 120;
            // A zoom-in that would leave the view no width is ignored.
            if(turnsCount > 0 && ZoomManager.CurrentZoomWidth <= turnsCount * ZoomManager.ZOOM_STEP) { return; }
            // An overshooting zoom-out is clamped to reach exactly 0: with ZoomFactor 1 and a
            // delta of -240, turnsCount -2 becomes -1 and ZoomFactor becomes 0. Scrolling out
            // while already at 0 makes ZoomFactor -1, produces no image, and is reset to 0 below.
            if(turnsCount < 0 && ZoomFactor > 0 && ZoomFactor + turnsCount < 0)
            {
                turnsCount = -ZoomFactor;
            }
            ZoomFactor += turnsCount;

            Image zoomedImage = null;
            if(ZoomFactor > 0)
            {
                zoomedImage = ZoomManager.PerformZoom(turnsCount, e.X);
            }
            else if(ZoomFactor == 0)
            {
                ZoomManager.Reset();
                zoomedImage = new Bitmap(curImage);
            }

            if(zoomedImage != null)
            {
                // The image shown before is always a copy owned by the picture box, so it can be
                // disposed without touching the stored originals.
                bottomViewImageArea.Image.Dispose();
                bottomViewImageArea.Image = zoomedImage;
            }

            if(ZoomFactor < 0) { ZoomFactor = 0; }
        }

        /// <summary>
        /// SelectedPartChanged is raised only when a scroll ends, not for each position passed
        /// while dragging.
        /// </summary>
        protected virtual void HandleScroll(object sender, ScrollEventArgs e)
        {
            if(sender != partsScrollBar || !partsScrollBar.Visible) { return; }
            if(e.Type == ScrollEventType.EndScroll)
            {
                SelectedPartChanged?.Invoke(this, e.NewValue);
            }
        }

        /// <summary>
        /// Nothing is drawn while the magnifier is open. Subscribers fill args on each repaint; the
        /// progress bar is updated from them first, then either the navigation line at the cursor
        /// or the playback line is drawn, never both, followed by the text and the rectangles.
        /// </summary>
        protected virtual void HandlePaint(object sender, PaintEventArgs e)
        {
            if(sender != bottomViewImageArea || MagnifierForm != null || bottomViewImageArea.Image == null) { return; }
            //Проверяем, не обновилось ли изображение
            ImageRedrawEventArgs args = new ImageRedrawEventArgs()
            {
                IsNavigationInProgress = false,
                AreaSize = bottomViewImageArea.Size,
                CurrentImageSize = bottomViewImageArea.Image.Size,
                Progress = new ProgressArgs()
            };

            BottomImageRedrawing?.Invoke(this, args);
            ProcessProgress(args.Progress);

            //Mouse navigation
            if(args.IsNavigationInProgress)
            {
                Graphics g = e.Graphics;
                Point pt = Cursor.Position;
                // Cursor.Position is in screen coordinates and has to be turned into picture box
                // coordinates before drawing.
                pt = bottomViewImageArea.PointToClient(pt);
                DrawRedLine(g, pt, bottomViewImageArea.Height - 1);
            }
            else if(args.IsPlaybackInProgress)
            {   //Line
                DrawRedLine(e.Graphics, new Point(args.CalculatedLine, 0), bottomViewImageArea.Height - 1);
            }

            if(!String.IsNullOrEmpty(args.OverlayText))
            {   //OCR NUMBER
                DrawOverlayText(e.Graphics, args.OverlayText);
            }
            if(args.OverlayRectangles != null && args.OverlayRectangles.Count > 0)
            {   //OBJECTS MATCH
                DrawOverlayRectangles(e.Graphics, args.OverlayRectangles);
            }
        }

        /// <summary>
        /// Maps the click X linearly onto the bar range and rounds up. Example: Minimum 0, Maximum
        /// 100, Width 200, X 51 gives a scale of 0.5, 25.5 rounds up to 26, so 26 is raised.
        /// </summary>
        protected virtual void HandleProgressBarClicked(object sender, MouseEventArgs e)
        {
            if(sender == recordProgressBar && bottomViewImageArea.Image != null && recordProgressBar.Maximum > 0)
            {
                float fScale = (float)(recordProgressBar.Maximum - recordProgressBar.Minimum) / recordProgressBar.Width;
                int value = (int)Math.Ceiling(e.Location.X * fScale) + recordProgressBar.Minimum;
                ProgressChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Обработчик прокрутки счетчика по позициям отображения
        /// </summary>
        /// <param name="sender">счетчик по позициям отображения</param>
        /// <param name="e"></param>
        protected virtual void AngleValueChanged(object sender, EventArgs e)
        {
            if(sender != angleTrackBar) { return; }
            BottomImagePosition selectedPosition = (BottomImagePosition)angleTrackBar.Value;
            Image curImage = null;
            switch(selectedPosition)
            {
                case BottomImagePosition.Left:
                    curImage = BottomLeftImage;
                    break;
                case BottomImagePosition.Center:
                    curImage = BottomCenterImage;
                    break;
                case BottomImagePosition.Right:
                    curImage = BottomRightImage;
                    break;
                default:
                    // Reached only for a track bar value with no matching position; the error is
                    // shown and the picture box is emptied.
                    OnErrorOccured($"Невозможно выбрать изображение днища для этой позиции {selectedPosition}!", null);
                    bottomViewImageArea.Image = null;
                    break;
            }

            bottomViewImageArea.Image?.Dispose();
            if(curImage != null) { bottomViewImageArea.Image = new Bitmap(curImage); }

            ZoomFactor = 0;
            ZoomManager.SetOriginalImage(curImage);
            SelectedBottomImageChanged?.Invoke(this, selectedPosition);
        }

        /// <summary>
        /// Focus is moved off the combo after each selection.
        /// </summary>
        protected virtual void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            if(sender == playbackSpeedSelectionComboBox)
            {
                PlaybackSpeedChanged?.Invoke(this, playbackSpeedSelectionComboBox.SelectedIndex);
                playbackSpeedControlPanel.Focus();
            }
        }

        //Redirect
        private void OnValueChanged(object sender, EventArgs e) => AngleValueChanged(sender, e);
        /// <summary>
        /// The designer wires only these private wrappers, which forward to the virtual Handle
        /// methods, so subclasses change behaviour by overriding those methods.
        /// </summary>
        private void OnRecordControlButtonClick(object sender, EventArgs e) => HandleRecordControlButtonClick(sender, e);
        private void OnEnableRecordSearchButtonClick(object sender, EventArgs e) => HandleEnableRecordSearchButtonClick(sender, e);
        private void OnRecordSearchButtonClick(object sender, EventArgs e) => HandleRecordSearchButtonClick(sender, e);
        private void OnMenuItemClick(object sender, EventArgs e) => HandleMenuItemClick(sender, e);
        private void OnMouseEnter(object sender, EventArgs e) => HandleMouseEnter(sender, e);
        private void OnMouseDown(object sender, MouseEventArgs e) => HandleMouseDown(sender, e);
        private void OnMouseUp(object sender, MouseEventArgs e) => HandleMouseUp(sender, e);
        private void OnMouseMove(object sender, MouseEventArgs e) => HandleMouseMove(sender, e);
        private void OnMouseLeave(object sender, EventArgs e) => HandleMouseLeave(sender, e);
        private void OnMouseWheel(object sender, MouseEventArgs e) => HandleMouseWheel(sender, e);
        private void OnScroll(object sender, ScrollEventArgs e) => HandleScroll(sender, e);
        private void OnPaint(object sender, PaintEventArgs e) => HandlePaint(sender, e);
        private void OnProgressBarClicked(object sender, MouseEventArgs e) => HandleProgressBarClicked(sender, e);
        private void OnSelectedIndexChanged(object sender, EventArgs e) => HandleSelectedIndexChanged(sender, e);

        /// <summary>
        /// The control's preferred size is that of the table layout that holds all its children.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return resultsTableLayout.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Отрисовка красной линии
        /// </summary>
        /// <param name="g">Графика</param>
        /// <param name="curPt">Точка линии</param>
        /// <param name="height">Высота линии</param>
        protected void DrawRedLine(Graphics g, Point curPt, int height)
        {
            Point ptTop = new Point()
            {
                X = curPt.X,
                Y = 0
            };

            Point ptBottom = new Point()
            {
                X = curPt.X,
                Y = height
            };

            using(Pen pen = new Pen(Color.Red, 3))
            {
                g.DrawLine(pen, ptTop, ptBottom);
            }

            Point[] topTriangle =
            {
                new Point(curPt.X - 5, 0),
                new Point(curPt.X + 5, 0),
                new Point(curPt.X, 11)
            };

            g.FillPolygon(Brushes.Red, topTriangle);

            Point[] bottomTriangle =
            {
                new Point(curPt.X - 5, ptBottom.Y),
                new Point(curPt.X + 5, ptBottom.Y),
                new Point(curPt.X, ptBottom.Y - 11)
            };

            g.FillPolygon(Brushes.Red, bottomTriangle);
        }

        /// <summary>
        /// Отрисовка оверлэя с текстом в верхнем левом углуе
        /// </summary>
        /// <param name="g">Графика</param>
        /// <param name="text">Текст</param>
        protected void DrawOverlayText(Graphics g, string text)
        {
            using(Font font = new Font("Arial", 14, FontStyle.Bold))
            {
                using(Brush fillBrush = new SolidBrush(Color.White))
                {
                    using(Brush textBrush = new SolidBrush(Color.Black))
                    {
                        using(Pen pen = new Pen(Color.Green, 1))
                        {
                            SizeF sz = g.MeasureString(text, font);
                            g.FillRectangle(fillBrush, 3, 3, sz.Width + 1, sz.Height + 1);
                            g.DrawRectangle(pen, 3, 3, sz.Width + 1, sz.Height + 1);
                            g.DrawString(text, font, textBrush, new PointF(4, 4));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Отрисовка прямоугольников
        /// </summary>
        /// <param name="g">Графика</param>
        /// <param name="rectangles">Прямоугольники</param>
        protected void DrawOverlayRectangles(Graphics g, List<Rectangle> rectangles)
        {
            using(Pen pen = new Pen(Color.Red, 3))
            {
                rectangles.ForEach(x =>
                {
                    g.DrawRectangle(pen, x);
                });
            }
        }

        /// <summary>
        /// Maximum is set before Minimum and then Value, and the time is shown with milliseconds as
        /// the bar text.
        /// </summary>
        protected void ProcessProgress(ProgressArgs args)
        {
            recordProgressBar.Maximum = args.MaxProgressValue;
            recordProgressBar.Minimum = args.MinProgressValue;
            recordProgressBar.Value = args.CurrentProgressValue;
            recordProgressBar.Text = args.CurrentProgressTime.ToString("dd.MM.yyyy HH:mm:ss:fff");
        }

        /// <summary>
        /// Value is set to 1 before Maximum is lowered to 1, so the value is never above the
        /// maximum. The shown copy and all stored originals are disposed before the references are
        /// cleared.
        /// </summary>
        private void Clear()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Clear));
                return;
            }
            partsScrollBar.Visible = false;
            partsScrollBar.Value = 1;
            partsScrollBar.Maximum = 1;
            recordProgressBar.Value = recordProgressBar.Minimum;
            recordProgressBar.Text = string.Empty;
            bottomViewImageArea.Image?.Dispose();
            BottomCenterImage?.Dispose();
            BottomLeftImage?.Dispose();
            BottomRightImage?.Dispose();
            bottomViewImageArea.Image = null;
            BottomCenterImage = null;
            BottomLeftImage = null;
            BottomRightImage = null;
            SetAngleTrackBarVisible(false);
        }

        /// <summary>
        /// The combo is emptied first, so it never shows stale numbers. With no numbers, searching
        /// by number is disabled and the combo stays empty.
        /// </summary>
        private void UpdateRecordSearchControls()
        {
            numbersComboBox.Items.Clear();
            EnableRecordSearchEventArgs args = new EnableRecordSearchEventArgs();
            EnableRecordSearchButtonPressed?.Invoke(this, args);

            // The minimum is first dropped to the earliest date the picker takes, so that the new
            // MaxDate is not below the previous MinDate, which DateTimePicker rejects. FirstRecordDT
            // must not exceed LastRecordDT, and CurrentRecordDT must lie between them, or the
            // setters throw.
            recordDTPicker.MinDate = DateTimePicker.MinimumDateTime;
            recordDTPicker.MaxDate = args.LastRecordDT;
            recordDTPicker.MinDate = args.FirstRecordDT;
            recordDTPicker.Value = args.CurrentRecordDT;

            if(args.Numbers != null && args.Numbers.Count > 0)
            {
                numbersComboBox.Enabled = true;
                searchByNumberButton.Enabled = true;
                // The first number is selected at once, so a number search is possible without the
                // user choosing one first.
                numbersComboBox.Items.AddRange(args.Numbers.ToArray());
                numbersComboBox.SelectedIndex = 0;
            }
            else
            {
                numbersComboBox.Enabled = false;
                searchByNumberButton.Enabled = false;
            }
        }

        private void InitToolTips()
        {
            toolTip.SetToolTip(firstFrameButton, "Первый кадр в записи");
            toolTip.SetToolTip(prevFrameButton, "Предыдущий кадр");
            toolTip.SetToolTip(reversePlayButton, "Начать воспроизведение записи в обратную сторону");
            toolTip.SetToolTip(stopButton, "Остановить воспроизведение");
            toolTip.SetToolTip(playButton, "Начать воспроизведение записи");
            toolTip.SetToolTip(nextFrameButton, "Следующий кадр");
            toolTip.SetToolTip(lastFrameButton, "Последний кадр в записи");

            toolTip.SetToolTip(playbackSpeedControlPanel, "Выбор скорости воспроизведения");
            toolTip.SetToolTip(label3, "Выбор скорости воспроизведения");
            toolTip.SetToolTip(playbackSpeedSelectionComboBox, "Выбор скорости воспроизведения");

            toolTip.SetToolTip(enableRecordSearchButton, "Искать записи");

            toolTip.SetToolTip(searchByDateTimeButton, "Поиск записи по времени");
            toolTip.SetToolTip(searchByNumberButton, "Поиск записи по номеру");
        }

        /// <summary>
        /// Uses the same position mapping as AngleValueChanged but returns null without an error
        /// for an unknown position or a side image that has not arrived yet.
        /// </summary>
        private Image GetCurrentImage()
        {
            BottomImagePosition selectedPosition = (BottomImagePosition)angleTrackBar.Value;
            Image curImage = null;
            switch(selectedPosition)
            {
                case BottomImagePosition.Left:
                    curImage = BottomLeftImage;
                    break;
                case BottomImagePosition.Center:
                    curImage = BottomCenterImage;
                    break;
                case BottomImagePosition.Right:
                    curImage = BottomRightImage;
                    break;
            }
            return curImage;
        }

        /// <summary>
        /// Setting a TrackBar to the value it already has raises no ValueChanged, so when it is
        /// already at the default AngleValueChanged is called directly; either way the picture box
        /// is reloaded.
        /// </summary>
        private void ResetAngleTrackBarToDefault()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ResetAngleTrackBarToDefault()));
                return;
            }
            if(angleTrackBar.Value != DEFAULT_ANGLE_TRACKBAR_POSITION)
            {
                angleTrackBar.Value = DEFAULT_ANGLE_TRACKBAR_POSITION;
            }
            else
            {
                AngleValueChanged(angleTrackBar, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Hidden by Clear and shown only when a left or right image arrives in SetBottomImage, so
        /// the side views can be picked only when one of them exists.
        /// </summary>
        private void SetAngleTrackBarVisible(bool visible)
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetAngleTrackBarVisible(visible)));
                return;
            }
            angleTrackBar.Visible = visible;
        }
    }
}
