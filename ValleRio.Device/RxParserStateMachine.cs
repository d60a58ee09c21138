using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text.RegularExpressions;
using InternalLogger = Jalrobex.EventLogger;

namespace ValleRio.Device
{
    /// <summary>
    /// Finite state machine that tracks the parsing of response strings.
    /// </summary>
    public class RxParserStateMachine
    {
        /// <summary>
        /// Marks the beginning of a valid response "!22"
        /// </summary>
        static readonly Regex ParseResponseHeader = new Regex(@"^!(?<TID>\d\d)?$");

        readonly Action<DeviceResponse> notifyResponseAccepted;

        internal IParserState CurrentState;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ValleRio.Device.RxParserStateMachine"/> class.
        /// </summary>
        /// <param name="responseDecodedAction">Response decoded action.</param>
        internal RxParserStateMachine(Action<DeviceResponse> responseDecodedAction)
        {
            this.notifyResponseAccepted = responseDecodedAction;
            this.CurrentState = new WaitingForStart(this);
        }

        /// <summary>
        /// Notifies the response is ready to receive.
        /// </summary>
        /// <param name="response">Response.</param>
        void NotifyResponse(DeviceResponse response)
        {
            notifyResponseAccepted(response);
        }

        /// <summary>
        /// Process an individual line of input, if the line indicates the presence of a response, then we 
        /// will invoke the callback as necessary when all of the lines have been gathered.
        /// </summary>
        /// <param name="rxLine">Rx line.</param>
        public void ProcessIncomingLine(string rxLine)
        {
            IParserState initialState = this.CurrentState;
            IParserState afterState = this.CurrentState.ProcessIncomingLine(rxLine);
            // The state is only replaced on a transition; gathering states return themselves while
            // they collect lines.
            if (!ReferenceEquals(initialState, afterState))
            {
                this.CurrentState = afterState;
            }
        }

        /// <summary>
        /// Detects the start of response marker.
        /// </summary>
        /// <returns>The start of response marker.</returns>
        /// <param name="payload">Payload.</param>
        IParserState DetectStartOfResponseMarker(string payload)
        {
            var maybe = ParseResponseHeader.Match(payload);
            if (!maybe.Success)
            {
                return null;
            }
            if (maybe.Groups["TID"].Success)
            {
                // The pattern guarantees two digits, so this parse cannot fail; IDs therefore
                // range from 0 to 99.
                var tid = int.Parse(maybe.Groups["TID"].Value);
                return new GatheringPayload(this, payload, tid);
            }
            return new GatheringPayload(this, payload, null);
        }

        public class GatheringPayload : IParserState
        {

            readonly RxParserStateMachine owner;
            internal readonly DeviceResponse response;

            public GatheringPayload(RxParserStateMachine owner, string header, int? transactionId)
            {
                this.owner = owner;
                this.response = new DeviceResponse(transactionId);
                this.response.RawPayload.Add(header);
            }

            /// <summary>
            /// Represents the state when we are gathering individual response lines
            /// </summary>
            /// <returns>The iparser state.</returns>
            /// <param name="payload">Payload.</param>
            public IParserState ProcessIncomingLine(string payload)
            {
                // A new header while gathering throws away the unfinished response; no
                // notification is raised for it.
                var possibleState = owner.DetectStartOfResponseMarker(payload);
                if (null != possibleState)
                {
                    return possibleState;
                }

                // Every line goes into RawPayload, including END and lines that fail to parse.
                response.RawPayload.Add(payload);

                // END must match exactly, with no whitespace, for the response to be delivered.
                if (payload == "END")
                {
                    return this.EndOfPayloadReceived();
                }

                try
                {
                    var record = CreateKeyValuePair(payload);
                    this.response[record.Key] = record.Value;
                }
                catch (ArgumentException ex)
                {
                    InternalLogger.LogMessage("Exception parsing response payload [" + payload + "]: " + ex.Message + Environment.NewLine, TraceLevel.Error);
                }

                return this;
            }

            protected IParserState EndOfPayloadReceived()
            {
                // The callback runs on the thread that received the data, before the parser goes
                // back to waiting.
                owner.NotifyResponse(response);
                return new WaitingForStart(owner);
            }

            static KeyValuePair<string, string> CreateKeyValuePair(string record)
            {
                var equalsPos = record.IndexOf('=');
                if (record.Length - equalsPos - 1 < 1)
                {
                    throw new ArgumentException("The record does not appear to contain a value.");
                }
                if (equalsPos < 0)
                {
                    throw new ArgumentException("No equals sign found, unable to parse the record.");
                }
                if (equalsPos < 1)
                {
                    throw new ArgumentException("The record does not appear to contain a key.");
                }
                var key = record.Substring(0, equalsPos).Trim();
                var value = record.Substring(equalsPos + 1).Trim();

                if (String.IsNullOrEmpty(key))
                {
                    throw new ArgumentException("The record does not appear to contain a valid key name.");
                }

                return new KeyValuePair<string, string>(key, value);
            }

        }

        public class WaitingForStart : IParserState
        {

            readonly RxParserStateMachine owner;

            public WaitingForStart(RxParserStateMachine owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Represents the state when we are waiting for the start of the response
            /// </summary>
            /// <returns>The incoming line.</returns>
            /// <param name="payload">Payload.</param>
            public IParserState ProcessIncomingLine(string payload)
            {
                // Lines outside a response are dropped until a header is seen.
                return owner.DetectStartOfResponseMarker(payload) ?? this;
            }


        }

    }
}
