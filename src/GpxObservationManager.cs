/*
 * Groups observation items by the timestamp they were entered, lets callers move out the items
 * whose names carry given codes, and turns what is left into general observation groups.
 * AddObservationItem and AddObservations fill the instance map. RemoveObservations returns the
 * matched items in a map of the same shape, which the static converters take together with a
 * terminology map to build typed alcohol, blood pressure, body measurement, eye, foot and smoking
 * observations. AddObservationGroups and ConvertRemainingObservations both append to the list that
 * GetObservationGroups returns. Removal must run before ConvertRemainingObservations, because
 * converted groups keep their own lists of items.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;
using Ers.Util;

namespace Gpx
{
    /// <summary>
    /// The GpxObservationManager groups observation items by their timestamp and converts them into observation groups.
    /// </summary>
    public class GpxObservationManager
    {
        /// <summary>
        /// Counts every item accepted by AddObservationItem. It is never decremented, so items
        /// later moved out by RemoveObservations are still counted.
        /// </summary>
        private int _totalObservationItems;

        /// <summary>
        /// Items keyed by entered timestamp. A key is created on the first item for it and kept
        /// even after RemoveObservations empties its list, so emptied groups stay here as
        /// zero-length lists.
        /// </summary>
        private Dictionary<DateTime, List<GpxObservationItem>> _observationGroupsMap = new Dictionary<DateTime, List<GpxObservationItem>>();
        /// <summary>
        /// Output list in insertion order: the groups passed to AddObservationGroups and the
        /// general groups built by ConvertRemainingObservations.
        /// </summary>
        private List<GpxObservation> _observationGroupList = new List<GpxObservation>();

        public GpxObservationManager()
        {
            _observationGroupsMap.Clear();
            _observationGroupList.Clear();
        }

        //**
        //*** GENERAL OBSERVATIONS - should only be used once while reading in observations.
        //**
        #region General Observations

        public void AddObservationItem(DateTime groupTimeStamp, GpxObservationItem observationItem)
        {
            // AddObservationItemToMap throws on a null item before anything is stored, so the
            // count below only rises for items that were actually added.
            AddObservationItemToMap(_observationGroupsMap, groupTimeStamp, observationItem);
            _totalObservationItems += 1;
        }

        /// <summary>
        /// Flattens already grouped observations back into the map, using each observation's
        /// EnteredDate as the key, so two observations with the same EnteredDate merge into one
        /// timestamp group. A null entry in the list is skipped and a null list throws when
        /// enumerated. A null item inside an observation throws partway through, and the items
        /// before it stay added.
        /// </summary>
        public void AddObservations(List<GpxObservation> observations)
        {
            foreach (GpxObservation observation in observations)
            {
                if (observation != null)
                {
                    foreach (GpxObservationItem item in observation)
                    {
                        AddObservationItem(observation.EnteredDate, item);
                    }
                }
            }
        }

        /// <summary>
        /// Moves every item whose name contains any of the search codes out of the instance map
        /// into a new map with the same timestamps, and returns that new map. For example, if group
        /// t1 holds items A, B and C and only B matches, the result maps t1 to [B] and the instance
        /// group becomes [A, C]. Timestamps with no match get no key in the result, and an empty
        /// search list removes nothing.
        /// </summary>
        public Dictionary<DateTime, List<GpxObservationItem>> RemoveObservations(List<GpxCode> searchCodes)
        {
            Dictionary<DateTime, List<GpxObservationItem>> removedObservationsMap = new Dictionary<DateTime, List<GpxObservationItem>>();

            // Only the lists stored in the map change inside this loop, never the dictionary
            // itself, so enumerating its keys while items are removed stays valid.
            foreach (DateTime key in _observationGroupsMap.Keys)
            {
                List<GpxObservationItem> observationGroup = _observationGroupsMap[key];

                // Matches are collected here and removed after the scan, because removing from
                // observationGroup while the foreach below enumerates it would throw.
                List<GpxObservationItem> removedObservations = new List<GpxObservationItem>();

                foreach (GpxObservationItem item in observationGroup)
                {                    
                    // The code loop stops at the first match, so an item that matches two search
                    // codes is moved once.
                    foreach (GpxCode searchCode in searchCodes)
                    {
                        // Name is dereferenced for every item and every search code until one
                        // matches, so an item with a null Name throws here.
                        if (item.Name.ContainsCode(searchCode))
                        {
                            AddObservationItemToMap(removedObservationsMap, key, item);
                            removedObservations.Add(item);
                            break;
                        }
                    }
                }

                foreach (GpxObservationItem item in removedObservations)
                {
                    // List.Remove drops the first element equal to the item. The group list stays
                    // in the map even when it becomes empty, and ConvertRemainingObservations
                    // later skips such groups.
                    observationGroup.Remove(item);
                }
            }

            return removedObservationsMap;
        }        

        /// <summary>
        /// Appends one item to the list stored under groupTimeStamp in the given map, creating that
        /// list on the first item for the key. Items keep their arrival order within a timestamp,
        /// so adding A at t1, B at t2 and C at t1 gives t1 → [A, C] and t2 → [B]. Both the instance
        /// map and the result map built by RemoveObservations use this helper.
        /// </summary>
        private void AddObservationItemToMap(Dictionary<DateTime, List<GpxObservationItem>> observationMap, DateTime groupTimeStamp, GpxObservationItem observationItem)
        {
            // Rejecting null here means every stored item can have its Name read later without a
            // null check on the item itself.
            if (observationItem == null)
            {
                throw new Exception("ObservationManager.AddObservation(): ERROR observation item was not provided.");
            }

            //
            // Use the hashtable to look up based on enteredDate.
            // Each enteredDate timestamp can have many observationItems.
            //
            List<GpxObservationItem> observationsAtTimestamp;
            if (observationMap.ContainsKey(groupTimeStamp))
            {
                // add observationItem to exist object at timestamp.
                observationsAtTimestamp = observationMap[groupTimeStamp];
            }
            else
            {
                // create an object to store the observation Item.  Add to the hashtable at this timestamp.
                observationsAtTimestamp = new List<GpxObservationItem>();
                observationMap.Add(groupTimeStamp, observationsAtTimestamp);
            }

            observationsAtTimestamp.Add(observationItem);
        }

        /// <summary>
        /// Any observations that are not converted into Observations are placed into ObservationGroups (Observation objects) with a Name of "General Observations"
        /// This method should return all the non converted observations as observations that are placed into the observationGroupList.
        /// </summary>
        public void ConvertRemainingObservations()
        {
            List<GpxObservationItem> observations;
            GpxObservation observation;
            // Each non-empty timestamp group becomes one general observation. Groups come out in
            // the dictionary's enumeration order, which is not a sorted timestamp order. The map
            // is not cleared here, so a second call appends another general observation for every
            // non-empty group.
            foreach (DateTime key in _observationGroupsMap.Keys)
            {
                observations = _observationGroupsMap[key];
                // Groups that RemoveObservations emptied are skipped, so no empty general
                // observation is produced.
                if (observations.Count > 0)
                {
                    observation = new GpxObservation(GpxTerminology.GPX_GENERAL_OBSERVATIONS);
                    observation.EnteredDate = key;
                    observation.ObservationDate = key; // all we have is the enteredDateValue or timestamp
                                                                       // here we are making observations all the non-converted items
                    observation.AddRange(observations);
                    // AddRange copies the item references into the new observation, so later
                    // changes to the map's lists do not alter groups already appended here.
                    _observationGroupList.Add(observation);
                }
            }
        }
        #endregion General Observations

        /// <summary>
        /// Includes items that were later removed or converted, so it can be larger than the number
        /// of items left in the map.
        /// </summary>
        public int TotalObservationItems
        {
            get { return _totalObservationItems; }
        }

        public void AddObservationGroups(List<GpxObservation> observationGroups)
        {
            // Appends the given groups after any already present. Only the elements are added, not
            // the list object, and a null argument throws.
            _observationGroupList.AddRange(observationGroups);
        }

        public List<GpxObservation> GetObservationGroups()
        {
            // Returns the manager's own list, not a copy, so a caller that adds or removes groups
            // changes what the manager holds.
            return _observationGroupList;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetAlcoholObservations(Dictionary<DateTime, List<GpxObservationItem>> alcoholObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetAlcoholObservations(): ";
            // Builds one alcohol observation per timestamp key. Each item is routed to a field by
            // the first branch whose terminology-map codes its name contains, so branch order
            // decides the field when a name carries codes for several. Unmatched items are logged
            // and skipped. An exception from a setter is logged and the loop moves to the next
            // item, so one bad item does not drop the rest of its group. Only observations whose
            // IsValid returns true are returned.
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxAlcoholObservation observation;
            foreach (DateTime key in alcoholObservations.Keys)
            {
                observations = alcoholObservations[key];
                // The observation is created from the key before any item is read, so a group
                // whose items are all unknown still yields an observation, which then faces the
                // IsValid check.
                observation = new GpxAlcoholObservation(key);

                // Items are handled in list order, which is the order they were added to the map.
                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        // GetCodes is looked up again for each branch of each item. When the
                        // terminology map has no entry for the constant it yields null, which is
                        // passed on to ContainsCodes.
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_DRINKS_ALCOHOL_CODE)))
                        {
                            observation.SetDrinksAlcoholOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_ALCOHOL_STATUS_CODE)))
                        {
                            observation.SetAlcoholStatusOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_ALCOHOL_INTAKE_PERDAY_CODE)))
                        {
                            observation.SetDrinksPerDayOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_ALCOHOL_INTAKE_PERWEEK_CODE)))
                        {
                            observation.SetDrinksPerWeekOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_ALCOHOL_COMMENTS_CODE)))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError(psWhatThisMethodDoes + "ERROR - found an unknown ObservationItem:" + item + ", expected an alcohol assessment.");
                            // The continue skips the date update below, so an unrecognised item
                            // never changes the observation date.
                            continue;
                        }
                        // The date follows the last recognised item whose setter did not throw,
                        // and an item with no observation date of its own falls back to the group
                        // key. For example, if the first item is dated d1 and the second has no
                        // date, at key k the final date is k.
                        observation.ObservationDate = item.ObservationDate ?? key;
                    }
                    catch (Exception e)
                    {
                        // The whole group's item list is logged, not only the failing item, and
                        // the observation keeps whatever fields were set before the failure.
                        Logger.LogError("GpxObservationManager.GetAlcoholObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) +  ". Error message= " + e.Message);
                    }
                }

                // IsValid decides whether a partly filled observation is kept. Rejected ones are
                // only logged, so the returned list shows no trace of them.
                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError("GpxCommunicare.GetAlcoholObservations(): ERROR - created an invalid alcohol assessment observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetBloodPressureObservations(Dictionary<DateTime, List<GpxObservationItem>> bloodPressureObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetBloodPressureObservations(): ";
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxBloodPressureObservation observation;
            // Builds one blood pressure observation per timestamp key with the same first-match
            // routing, error logging and IsValid filter as the alcohol converter. Only the
            // handling of the observation date differs.
            foreach (DateTime key in bloodPressureObservations.Keys)
            {
                observations = bloodPressureObservations[key];
                observation = new GpxBloodPressureObservation(key);

                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_SYSTOLIC_BLOOD_PRESSURE_CODE)))
                        {
                            // Here the date comes only from the systolic item, and it is assigned
                            // before SetSystolicOnce, so it changes even if that setter throws.
                            // Diastolic, pulse, position and comment items never touch the date.
                            observation.ObservationDate = item.ObservationDate ?? key;
                            observation.SetSystolicOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_DIASTOLIC_BLOOD_PRESSURE_CODE)))
                        {
                            observation.SetDiastolicOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_PULSE_CODE)))
                        {
                            observation.SetPulseOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_POSITION_CODE)))
                        {
                            observation.SetPositionOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_BLOOD_PRESSURE_COMMENTS_CODE)))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError(psWhatThisMethodDoes + "ERROR - found an unknown ObservationItem:" + item + ", expected a blood pressure reading.");
                            // This continue has no effect on the date, because this converter sets
                            // the date only in the systolic branch.
                            continue;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("GpxObservationManager.GetBloodPressureObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) + ". Error message= " + e.Message);
                    }
                }

                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError(psWhatThisMethodDoes + "ERROR - created an invalid blood pressure observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.
        /// 
        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetBodyMeasurementObservations(Dictionary<DateTime, List<GpxObservationItem>> bodyMeasurementObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetBodyMeasurementObservations(): ";
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxBodyMeasurementObservation observation;
            // Per timestamp, height, weight, waist, BMI and comment items fill one body
            // measurement observation, using the same routing, date rule, logging and IsValid
            // filter as the alcohol converter.
            foreach (DateTime key in bodyMeasurementObservations.Keys)
            {
                observations = bodyMeasurementObservations[key];
                observation = new GpxBodyMeasurementObservation(key);

                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_HEIGHT_CODE)))
                        {
                            observation.SetHeightOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_WEIGHT_CODE)))
                        {
                            observation.SetWeightOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_WAIST_CODE)))
                        {
                            observation.SetWaistOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_BMI_CODE)))
                        {
                            observation.SetBMIOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_BODY_MEASUREMENT_COMMENTS.GetGpxCode("GPX"))))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError("GpxObservationManager.GetBodyMeasurementObservations(): ERROR - found an unknown ObservationItem:" + item + ", expected a body measurement reading.");
                            continue;
                        }
                        // As in the alcohol converter, the last recognised item sets the date,
                        // falling back to the key when the item has none.
                        observation.ObservationDate = item.ObservationDate ?? key;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("GpxObservationManager.GetBodyMeasurementObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) + ". Error message= " + e.Message);
                    }
                }

                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError("GpxObservationManager.GetBodyMeasurementObservations(): ERROR - created an invalid body measurement observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetEyeAssessmentObservations(Dictionary<DateTime, List<GpxObservationItem>> eyeAssessmentObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetEyeAssessmentObservations(): ";
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxEyeAssessmentObservation observation;
            // Same flow as the alcohol converter, with eight routed fields: fundus exam date,
            // uncorrected and corrected acuity and retina for each eye, and comments.
            foreach (DateTime key in eyeAssessmentObservations.Keys)
            {
                observations = eyeAssessmentObservations[key];
                observation = new GpxEyeAssessmentObservation(key);

                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        // Every key here comes from GetGpxCode with "GPX" or "SNOMED-CT". The
                        // resulting GpxCode must equal a map key exactly, because GpxCode equality
                        // compares the terminology id and code strings ordinally and
                        // case-sensitively.
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_FUNDUS_LAST_EXAM_DATE.GetGpxCode("GPX"))))
                        {
                            observation.SetFundusLastExamDateOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_VISUAL_ACUITY_LEFT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetAcuityLeftEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_VISUAL_ACUITY_RIGHT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetAcuityRightEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_LEFT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetCorrectedAcuityLeftEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_CORRECTED_VISUAL_ACUITY_RIGHT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetCorrectedAcuityRightEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_RETINA_LEFT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetRetinaLeftEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_RETINA_RIGHT_EYE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetRetinaRightEyeOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_EYE_ASSESSMENT_COMMENTS.GetGpxCode("GPX"))))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError(psWhatThisMethodDoes + "ERROR - found an unknown ObservationItem:" + item + ", expected an eye assessment reading.");
                            continue;
                        }
                        observation.ObservationDate = item.ObservationDate ?? key;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("GpxObservationManager.GetEyeAssessmentObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) + ". Error message= " + e.Message);
                    }
                }

                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError("GpxObservationManager.GetEyeAssessmentObservations(): ERROR - created an invalid eye assessment observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetFootAssessmentObservations(Dictionary<DateTime, List<GpxObservationItem>> footAssessmentObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetFootAssessmentObservations(): ";
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxFootAssessmentObservation observation;
            // Same flow as the alcohol converter, routing items to last foot assessment date, last
            // podiatrist visit date, deformity, lesion, ulcer, peripheral vascular disease,
            // peripheral neuropathy and comments.
            foreach (DateTime key in footAssessmentObservations.Keys)
            {
                observations = footAssessmentObservations[key];
                observation = new GpxFootAssessmentObservation(key);

                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_FOOT_ASSESSMENT.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetLastFootAssessmentDateOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_SEEN_BY_PODIATRIST.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetLastPodiatristVisitDateOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_FOOT_DEFORMITY.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetFootDeformityOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_FOOT_LESION.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetFootLesionOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_FOOT_ULCER.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetFootUlcerOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_PERIPHERAL_VASCULAR_DISEASE.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetPeripheralVascularDiseaseOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_PERIPHERAL_NEUROPATHY.GetGpxCode("SNOMED-CT"))))
                        {
                            observation.SetPeripheralNeuropathyOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_FOOT_ASSESSMENT_COMMENTS.GetGpxCode("GPX"))))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError(psWhatThisMethodDoes + "ERROR - found an unknown ObservationItem:" + item + ", expected an foot assessment reading.");
                            continue;
                        }
                        // An item without its own observation date leaves the key as the date, so
                        // a group with no dated items ends up dated by its timestamp.
                        observation.ObservationDate = item.ObservationDate ?? key;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("GpxObservationManager.GetFootAssessmentObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) + ". Error message= " + e.Message);
                    }
                }

                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError("GpxObservationManager.GetFootAssessmentObservations(): ERROR - created an invalid foot assessment observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// The observations returned from the Patient summary sections do not match those used on the Create Observations page of Communicare.
        /// This method will convert those observations collected from the patient summary and convert them into GPX observations that Communicare
        /// will recognise.
        /// 
        /// </summary>
        /// <returns></returns>
        public static List<GpxObservation> GetSmokingObservations(Dictionary<DateTime, List<GpxObservationItem>> smokingObservations, Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap)
        {
            const string psWhatThisMethodDoes = "GpxObservationManager.GetSmokingObservations(): ";
            List<GpxObservation> list = new List<GpxObservation>();

            List<GpxObservationItem> observations;
            GpxSmokingObservation observation;
            // Same flow as the alcohol converter, with three routed fields: smoker status, amount
            // per day and comments.
            foreach (DateTime key in smokingObservations.Keys)
            {
                observations = smokingObservations[key];
                observation = new GpxSmokingObservation(key);

                foreach (GpxObservationItem item in observations)
                {
                    try
                    {
                        if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_SMOKER_CODE)))
                        {
                            observation.SetSmokerOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.SNOMED_SMOKES_AMOUNT_CODE)))
                        {
                            observation.SetSmokesPerDayOnce(item.Value);
                        }
                        else if (item.Name.ContainsCodes(GetCodes(gpxTerminologyMap, GpxTerminology.GPX_SMOKING_COMMENTS_CODE)))
                        {
                            observation.SetCommentsOnce(item.Value);
                        }
                        else
                        {
                            Logger.LogError(psWhatThisMethodDoes + "ERROR - found an unknown ObservationItem:" + item + ", expected a smoking assessment.");
                            continue;
                        }
                        observation.ObservationDate = item.ObservationDate ?? key;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("GpxObservationManager.GetSmokingObservations(): ERROR Exception while converting observation" + StringUtils.ToString<GpxObservationItem>(observations) + ". Error message= " + e.Message);
                    }
                }

                if (observation.IsValid())
                {
                    list.Add(observation);
                }
                else
                {
                    Logger.LogError(psWhatThisMethodDoes + "ERROR - created an invalid smoking assessment observation: " + observation.ToString() + " converting from general observations: " + StringUtils.ToString(observations));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the code list the terminology map holds for the lookup code, or null when there
        /// is none. Matching uses GpxCode's Equals and GetHashCode, which compare terminology id
        /// and code exactly, so ("SNOMED-CT", "x") does not find a key stored as ("SNOMED_CT",
        /// "x"). A null map throws, and so does a null lookup, because Dictionary rejects null
        /// keys.
        /// </summary>
        public static List<GpxCode> GetCodes(Dictionary<GpxCode, List<GpxCode>> gpxTerminologyMap, GpxCode lookup)
        {
            List<GpxCode> codes = null;
            // TryGetValue leaves codes as null when the key is missing, so an unknown code raises
            // no exception and the null goes back to the caller.
            gpxTerminologyMap.TryGetValue(lookup, out codes);

            return codes;
        }

        /// <summary>
        /// Dumps only the instance map for logging, not the output list of groups. Each timestamp
        /// gets a header line followed by its items, and groups emptied by RemoveObservations still
        /// print their header with no items under it.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            buf.Append("ObservationManager:\n");
            foreach (DateTime timeStamp in _observationGroupsMap.Keys)
            {
                buf.Append("ObservationGroupDate: " + timeStamp + "\n");
                buf.Append(StringUtils.ToString<GpxObservationItem>(_observationGroupsMap[timeStamp], ",\n"));
            }
            return buf.ToString();
        }
    }
}
