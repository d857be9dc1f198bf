/*
 * Implements a request/response socket over a CAN port, splitting outgoing requests into frames of
 * at most 8 bytes and reassembling multi-frame incoming responses per sender. Requests go through
 * SplitRequest and are sent to identifier 0x500 combined with the module address. Incoming frames
 * that pass ValidFragment are sorted into one of 256 per-identifier buffers until an end frame
 * completes a message, which ResponseMessage.Interpret turns into a response. Broken sequences and
 * stale buffers are emptied through FlushFragmentation, which reports each dropped frame via
 * OnFragmentationTrash, while frames failing validation go to OnDataTrash; the buffers and one
 * shared deadline persist between ReceiveResponse calls.
 */
using System;
using System.Collections.Generic;
using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.SMP
{
    /// <summary>
    /// Представляет сокет, использующий CAN-порт.
    /// </summary>
    internal class CanSocket : FragmentationSocket
    {
        /// <summary>
        /// Reassembly lists, one per low byte of the frame identifier; for example 0x312 and 0x712
        /// both map to slot 0x12 and share one list. Frames collect here from a start frame until
        /// the matching end frame.
        /// </summary>
        private List<CanFrame>[] buffer = new List<CanFrame>[256];
        /// <summary>
        /// Deadline after which all partially assembled messages are discarded; DateTime.MaxValue
        /// means no pending deadline. One value serves all 256 lists and is pushed one second ahead
        /// on every accepted start or continuation frame.
        /// </summary>
        private DateTime expiration = DateTime.MaxValue;

        /// <summary>
        /// Every slot gets an empty list up front so ReceiveResponse can index buffer without null
        /// checks.
        /// </summary>
        public CanSocket(CanPort port)
            : base(port)
        {
            // формирование буфера
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = new List<CanFrame>();
        }

        /// <summary>
        /// Opens the port only if it is not already active, then registers two acceptance filters
        /// on the CanPort with the pairs (0x300, 0x3FF) and (0x700, 0x7FF).
        /// </summary>
        protected override void InitializeSocket()
        {
            // открытие порта
            if (!Port.Active)
                Port.Open();
            // добавление фильтра
            (Port as CanPort).Accept(0x300, 0x3FF);
            (Port as CanPort).Accept(0x700, 0x7FF);
        }
        /// <summary>
        /// Flushes the port and empties every reassembly list without raising fragmentation events;
        /// expiration is left unchanged.
        /// </summary>
        protected override void ResetSocket()
        {
            // очистка буфера
            Port.Flush();
            foreach (List<CanFrame> frames in buffer)
                frames.Clear();
        }

        /// <summary>
        /// Передает запрос.
        /// </summary>
        /// <param name="request">Запрос.</param>
        protected override void SendRequest(RequestMessage request)
        {
            // Requests are addressed to 0x500 combined with the module address, e.g. address 0x12
            // gives identifier 0x512.
            CanFrame[] frames = SplitRequest(request, 0x500u | request.Address);
            foreach (CanFrame frame in frames)
                (Port as CanPort).Send(frame);
        }
        /// <summary>
        /// Принимает ответ.
        /// </summary>
        protected override void ReceiveResponse(out ResponseMessage response)
        {
            // Frames are read until one response is complete or the port reports none left; frames
            // after a completed response stay in the port for the next call.
            response = null;
            CanFrame frame;

            // Byte 1 is 0x84 (start), 0x85 (continuation), 0x86 (end) or otherwise the command of
            // a single-frame message. Continuity rule: the previous frame's byte 0 minus this
            // frame's byte 0 must equal the payload the previous frame carried (its length minus
            // 2); for 15 payload bytes the start, continuation and end frames carry 16, 10 and 4,
            // giving 16-10=6 and 10-4=6. A start frame drops anything already buffered for that
            // identifier; a mismatching continuation or end frame is appended and dropped together
            // with the list.
            while (response == null && (Port as CanPort).Receive(out frame))
                // проверка фрейма
                if (ValidFragment(frame.Data, 8))
                {
                    // получение соответствующего буфера
                    List<CanFrame> frames = buffer[(byte)frame.Identifier];
                    // фрейм начала команды
                    if (frame.Data[1] == 0x84)
                    {
                        // сброс фрагментации
                        FlushFragmentation(frames);
                        // добавление фрейма
                        frames.Add(frame);
                        // обновление времени истечения
                        expiration = DateTime.Now.AddSeconds(1.0);
                    }
                    // фрейм продолжения команды
                    else if (frame.Data[1] == 0x85)
                    {
                        // проверка количества байт
                        if (frames.Count > 0 && frames[frames.Count - 1].Data[0] - frame.Data[0] == frames[frames.Count - 1].Data.Length - 2)
                        {
                            // добавление фрейма
                            frames.Add(frame);
                            // Each accepted continuation pushes the shared deadline ahead, which
                            // keeps every list alive, not only this one.
                            expiration = DateTime.Now.AddSeconds(1.0);
                        }
                        // фрагментация
                        else
                        {
                            // добавление фрейма
                            frames.Add(frame);
                            // обработка фрагментации
                            FlushFragmentation(frames);
                        }
                    }
                    // фрейм завершения команды
                    else if (frame.Data[1] == 0x86)
                    {
                        // проверка количества байт
                        if (frames.Count > 0 && frames[frames.Count - 1].Data[0] - frame.Data[0] == frames[frames.Count - 1].Data.Length - 2)
                        {
                            // формирование полного сообщения
                            byte[] data = new byte[frames[0].Data[0] - 1];
                            // получение данных первого фрейма
                            int offset = frames[0].Data.Length - 3;
                            // The result is sized from the start frame's byte 0 minus one, i.e.
                            // the total payload; the start frame holds its command at index 2, so
                            // its payload begins at index 3. With 15 bytes: 5 come from the start
                            // frame here, 6 from the continuation, then 4 from the end frame.
                            Buffer.BlockCopy(frames[0].Data, 3, data, 0, offset);
                            // получение данных остальных фреймов
                            for (int i = 1; i < frames.Count; i++)
                            {
                                // Continuation frames carry payload from index 2 to the end of the
                                // frame.
                                Buffer.BlockCopy(frames[i].Data, 2, data, offset, frames[i].Data.Length - 2);
                                // offset marks where the next frame's bytes land; the end frame is
                                // then copied using its own byte 0 as its count.
                                offset += frames[i].Data.Length - 2;
                            }
                            // получение данных последнего фрейма
                            Buffer.BlockCopy(frame.Data, 2, data, offset, frame.Data[0]);
                            // интерпретация сообщения
                            response = ResponseMessage.Interpret((byte)frame.Identifier, (SmpCmdCode)frames[0].Data[2], data);
                            // очистка буфера
                            frames.Clear();
                        }
                        // фрагментация
                        else
                        {
                            // добавление фрейма
                            frames.Add(frame);
                            // обработка фрагментации
                            FlushFragmentation(frames);
                        }
                    }
                    // полное сообщение в одном фрейме
                    else
                    {
                        // обработка фрагментации
                        FlushFragmentation(frames);
                        // интерпретация сообщения
                        response = ResponseMessage.Interpret((byte)frame.Identifier, (SmpCmdCode)frame.Data[1], frame.Data, 2, frame.Data[0] - 1);
                    }
                }
                // отбрасывание фрейма
                else OnDataTrash(new DataTrashEvent(this, frame));
            // проверка таймаута
            if (expiration < DateTime.Now)
            {
                // Once the deadline has passed, every list is dropped with fragmentation events,
                // not just the one that went quiet. The check runs only after the read loop, so
                // expiry is noticed only when ReceiveResponse is called.
                foreach (var frames in buffer)
                    FlushFragmentation(frames);
                // Resetting to MaxValue stops the flush repeating on every call until a new start
                // or continuation frame arrives; completing a message does not reset the deadline.
                expiration = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Вызывает событие отбрасывания фрейма.
        /// Возникает при отправке неожиданных данных в сокет.
        /// </summary>
        public event Action<DataTrashEvent> OnDataTrash = delegate { };
        /// <summary>
        /// Запрашивает команду с выполнением ожидания и получения ответа.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="response">Ответ.</param>
        protected override void QueryCommand(RequestMessage request, out ResponseMessage response)
        {
            // передача запроса
            Send(request);
            // запоминание текущего шага
            DateTime step = DateTime.Now;
            // расчет таймаута
            DateTime timeout = step.AddMilliseconds(Math.Max(request.Processing, 1000));

            // ожидание таймаута
            while (timeout > DateTime.Now)
            {
                // получение ответа
                if (Receive(out response))
                    // проверка команды
                    if (request.CanTrigger(response))
                        return;
                // Sleep(0) yields the time slice between polls; responses for which CanTrigger is
                // false are discarded and waiting goes on until max(request.Processing, 1000)
                // milliseconds after sending.
                System.Threading.Thread.Sleep(0);
            }

            // On timeout the out parameter is null, even if non-matching responses were received.
            response = null;
        }
        /// <summary>
        /// Производит поиск абонентов CAN-сети с определенной командной.
        /// </summary>
        /// <param name="command">Командная.</param>
        /// <returns>Идентификаторы.</returns>
        protected override byte[] SearchMembers(SmpCmdCode command)
        {
            // Holds distinct identifier low bytes in order of first arrival.
            List<byte> identifiers = new List<byte>();

            // Lists are cleared silently; frames read below bypass them and ValidFragment is the
            // only check, so any valid frame counts as a reply. If sending the zero-length frame
            // to identifier 0 throws, the exception is swallowed and the search waits one second
            // before continuing.
            foreach (List<CanFrame> frames in buffer)
                frames.Clear();
            // очищение буфера
            try { (Port as CanPort).Send(new CanFrame(0, 0)); }
            catch { System.Threading.Thread.Sleep(1000); }

            // формирование широковещательных запросов
            for (uint identifier = 0; identifier <= 0xFF; identifier++)
                (Port as CanPort).Send(new CanFrame(0x500u | identifier, new byte[] { 1, (byte)command }));

            // запоминание текущего шага
            DateTime step = DateTime.Now;
            // расчет таймаута
            DateTime timeout = step.AddSeconds(1.0);

            // ожидание истечения таймаута
            while (timeout > DateTime.Now)
            {
                // задержка между пакетами
                System.Threading.Thread.Sleep(100);
                // One empty request per identifier 0x500 to 0x5FF was sent, with byte 0 = 1 and
                // byte 1 = the command, matching SplitRequest's layout for empty data. The port is
                // drained every 100 ms for about a second; since the sleep precedes reading, the
                // last drain can start just after the deadline.
                CanFrame frame;
                // получение видимых идентификаторов
                while ((Port as CanPort).Receive(out frame))
                    if (ValidFragment(frame.Data, 8) && !identifiers.Contains((byte)frame.Identifier))
                        identifiers.Add((byte)frame.Identifier);
            }

            // An empty array means no valid frame arrived within the window.
            return identifiers.ToArray();
        }

        /// <summary>
        /// Выполняет фрагментацию полученных от абонента данных.
        /// </summary>
        /// <param name="frames">Фреймы.</param>
        private void FlushFragmentation(List<CanFrame> frames)
        {
            // сброс фрагментации
            while (frames.Count > 0)
            {
                // Frames are reported front to back, one event each, and the list ends empty; an
                // empty list raises nothing.
                OnFragmentationTrash(new FragmentationTrashEvent(this, frames[0]));
                frames.RemoveAt(0);
            }
        }
        /// <summary>
        /// Вызывает событие отбрасывания фрагментированного сообщения.
        /// Возникает при обнаружении фрагментации входящих данных.
        /// </summary>
        public event Action<FragmentationTrashEvent> OnFragmentationTrash = delegate { };

        /// <summary>
        /// Besides base subscriptions, the listener's OnEvent receives both drop events of this
        /// socket.
        /// </summary>
        public override void Subscribe(IListener listener)
        {
            base.Subscribe(listener);
            OnDataTrash += listener.OnEvent;
            OnFragmentationTrash += listener.OnEvent;
        }
        /// <summary>
        /// Mirrors Subscribe; removing a handler that was never added leaves an event unchanged.
        /// </summary>
        public override void Unsubscribe(IListener listener)
        {
            base.Unsubscribe(listener);
            OnDataTrash -= listener.OnEvent;
            OnFragmentationTrash -= listener.OnEvent;
        }

        /// <summary>
        /// Разделяет запрос на фрагменты.
        /// Идентификатор указывается вручную для получения ответа только от одного активного модуля.
        /// При широковещательном запросе идентификатор всегда равен нулю.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="identifier">Идентификатор.</param>
        /// <returns>Фреймы.</returns>
        public static CanFrame[] SplitRequest(RequestMessage request, uint identifier)
        {
            List<CanFrame> frames = new List<CanFrame>();

            // не фрагментированное сообщение
            if (request.Data.Length <= 6)
            {
                // Up to 6 payload bytes fit one frame of length plus 2: byte 0 is length plus one,
                // byte 1 the command; an empty payload gives a 2-byte frame with byte 0 = 1. The
                // byte casts keep only the low 8 bits of a length.
                CanFrame frame = new CanFrame(identifier, request.Data.Length + 2);
                frame.Data[0] = (byte)(request.Data.Length + 1);
                frame.Data[1] = (byte)request.Command;
                Buffer.BlockCopy(request.Data, 0, frame.Data, 2, request.Data.Length);
                frames.Add(frame);
            }
            else
            {
                // Longer payloads give a start frame with 5 bytes, continuation frames with 6
                // while more than 6 remain, then an end frame with the last 1 to 6; 7 bytes give a
                // start frame (byte 0 = 8) and a 4-byte end frame (byte 0 = 2).
                int offset = 0;
                do
                {
                    CanFrame frame;
                    // фрейм начала команды
                    if (offset == 0)
                    {
                        frame = new CanFrame(identifier, 8);
                        // Byte 0 is total length plus one, and the command moves to index 2
                        // because index 1 holds the 0x84 marker.
                        frame.Data[0] = (byte)(request.Data.Length + 1);
                        frame.Data[1] = 0x84;
                        frame.Data[2] = (byte)request.Command;
                        Buffer.BlockCopy(request.Data, offset, frame.Data, 3, frame.Data.Length - 3);
                        offset += frame.Data.Length - 3;
                    }
                    // фрейм продолжения команды
                    else if (request.Data.Length - offset > 6)
                    {
                        frame = new CanFrame(identifier, 8);
                        // Byte 0 counts the bytes still to send including this frame's, which the
                        // receiver's continuity rule depends on.
                        frame.Data[0] = (byte)(request.Data.Length - offset);
                        frame.Data[1] = 0x85;
                        Buffer.BlockCopy(request.Data, offset, frame.Data, 2, frame.Data.Length - 2);
                        offset += frame.Data.Length - 2;
                    }
                    // фрейм завершения команды
                    else
                    {
                        // The end frame is sized to its payload, and setting offset to the full
                        // length ends the loop.
                        frame = new CanFrame(identifier, request.Data.Length - offset + 2);
                        frame.Data[0] = (byte)(request.Data.Length - offset);
                        frame.Data[1] = 0x86;
                        Buffer.BlockCopy(request.Data, offset, frame.Data, 2, request.Data.Length - offset);
                        offset = request.Data.Length;
                    }
                    frames.Add(frame);
                } while (offset < request.Data.Length);
            }

            // Frames come back in send order, all with the same identifier.
            return frames.ToArray();
        }

        /// <summary>
        /// Событие отбрасывания фрейма.
        /// </summary>
        public class DataTrashEvent : TimeEvent
        {
            /// <summary>
            /// Keeps the frame that failed validation in ReceiveResponse.
            /// </summary>
            public DataTrashEvent(object sender, CanFrame frame) : base(sender)
            {
                Frame = frame;
            }

            /// <summary>
            /// Фрейм.
            /// </summary>
            public CanFrame Frame { get; private set; }

            /// <summary>
            /// Joins the base event text with the frame through Strings.WordSequence.
            /// </summary>
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Frame);
            }
        }
        /// <summary>
        /// Событие отбрасывания фрагментированного сообщения.
        /// </summary>
        public class FragmentationTrashEvent : TimeEvent
        {
            /// <summary>
            /// Keeps one frame dropped by FlushFragmentation; a dropped message produces one event
            /// per frame.
            /// </summary>
            public FragmentationTrashEvent(object sender, CanFrame frame) : base(sender)
            {
                Frame = frame;
            }

            /// <summary>
            /// Фрейм.
            /// </summary>
            public CanFrame Frame { get; private set; }

            /// <summary>
            /// Joins the base event text with the dropped frame through Strings.WordSequence.
            /// </summary>
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Frame);
            }
        }
    }
}
