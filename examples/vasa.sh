#!/bin/bash
# The VASA 2.0 provider's requests with curl, against the service running in console mode on this
# machine (`cd bin/Debug/net48; mono MiveRelClusterService.exe --console`). Needs curl and openssl.
#   examples/vasa.sh [program folder, default bin/Debug/net48] [MAC of an interface that is up, for ResetVasa]
# It sets up a cluster with a storage node, a node profile and a datastore through the cluster web
# service (port 8811), then calls the provider (https port 9991) and prints each answer.
BIN=${1:-$(dirname "$0")/../bin/Debug/net48}
MAC=$2
HOST=$(hostname)
CS=http://127.0.0.1:8811/miverel/services/clusterService
VASA=https://$HOST:9991
NS=http://com.vmware.vim.vasa/2.0/xsd
TMP=$(mktemp -d)
# The server certificate is checked against the program's local CA. The provider signs its host
# certificate with SHA-1, which OpenSSL 3 accepts only at security level 0.
TLS="--cacert $BIN/LocalCA.crt --ciphers DEFAULT@SECLEVEL=0"

# Cluster web service (SOAP 1.1): cs OPERATION 'PARAMETERS AS XML'
cs() {
    curl -s -H 'Content-Type: text/xml; charset=utf-8' -H "SOAPAction: \"http://tempuri.org/ISwClusterService/$1\"" \
        --data "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><$1 xmlns=\"http://tempuri.org/\">$2</$1></s:Body></s:Envelope>" $CS
}
# VASA provider (SOAP 1.2 over https), keeping its session cookie: vasa OPERATION 'PARAMETERS AS XML'
vasa() {
    curl -s $TLS -b $TMP/cookies -c $TMP/cookies \
        -H "Content-Type: application/soap+xml; charset=utf-8; action=\"urn:$1\"" \
        --data "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Body><$1 xmlns=\"$NS\">$2</$1></s:Body></s:Envelope>" $VASA/services/vasa2
}
# The text of the first element with this local name
value() { grep -o "<\([A-Za-z0-9]*:\)\?$1\( [^>]*\)\?>[^<]*" | head -1 | sed 's/.*>//'; }
show() { echo; echo "== $1"; }

show "Cluster: ResetClusterState, CreateCluster, BindStorageNode 127.0.0.1, CreateStorageNodeProfile LoadAll, CreateDatastore (VMware thick profile)"
cs ResetClusterState '' > /dev/null
cs CreateCluster '<name>vasa-cluster</name><login>admin</login><password>secret</password>' > $TMP/cluster
NODE=$(cs BindStorageNode '<name>node1</name><ipAddress>127.0.0.1</ipAddress><port>3261</port><login>admin</login><password>secret</password><description>storage node</description>' | value Uid)
PROFILE=$(cs CreateStorageNodeProfile "<storageNodeUid>$NODE</storageNodeUid><creationStrategy>LoadAll</creationStrategy><name>profile1</name><description>node profile</description>" | value Uid)
ARRAYS='xmlns:a="http://schemas.microsoft.com/2003/10/Serialization/Arrays"'
CONTAINER=$(cs CreateDatastore "<name>datastore1</name><sizeInMb>10240</sizeInMb><storageNodeProfileUids $ARRAYS><a:string>$PROFILE</a:string></storageNodeProfileUids><capabilityProfileUids $ARRAYS><a:string>7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1</a:string></capabilityProfileUids><description>datastore</description>" | value Uid | tr A-Z a-z)
echo "node $NODE, node profile $PROFILE, datastore $CONTAINER"

show "static files"
for f in version.xml vasa services/vasaService locale/en/fault.vmsg locale/en/event.vmsg locale/en/alarm.vmsg locale/en/policy.vmsg; do
    echo "-- GET /$f"; curl -s $TLS $VASA/$f | head -c 300; echo
done

show "registerCACertificatesAndCRLs with a wrong password (refused)"
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=vCenterCA -keyout $TMP/vc.key -out $TMP/vc.crt 2> /dev/null
# A certificate goes as its PEM body; the provider drops the line break that ends it.
CACERT="$(sed '1d;$d' $TMP/vc.crt)&#13;&#10;"
vasa registerCACertificatesAndCRLs "<providerUserName>admin</providerUserName><providerPassword>wrong</providerPassword><caRootCert>$CACERT</caRootCert>"
show "registerCACertificatesAndCRLs with the cluster's login (the hosts restart 60 s later, requiring client certificates)"
vasa registerCACertificatesAndCRLs "<providerUserName>admin</providerUserName><providerPassword>secret</providerPassword><caRootCert>$CACERT</caRootCert>"
show "queryArrays without a session (refused)"
vasa queryArrays ''
show "setContext: the session, in the cookie VASASESSIONID"
vasa setContext '<usageContext><vcGuid xmlns="http://data.vasa.vim.vmware.com/xsd">vc1</vcGuid></usageContext>'
echo; grep VASASESSIONID $TMP/cookies
show "refreshCACertificatesAndCRLs"
vasa refreshCACertificatesAndCRLs "<caRootCert>$CACERT</caRootCert>"

show "queryArrays"
vasa queryArrays '' | tee $TMP/out; ARRAY=$(value uniqueIdentifier < $TMP/out)
show "queryCatalog"; vasa queryCatalog ''
show "queryAssociatedProcessorsForArray"; vasa queryAssociatedProcessorsForArray "<arrayUniqueId>$ARRAY</arrayUniqueId>"
show "queryStorageProcessors"; vasa queryStorageProcessors ''
show "queryAssociatedPortsForProcessor"; vasa queryAssociatedPortsForProcessor ''
show "queryStoragePorts"; vasa queryStoragePorts ''
show "queryAssociatedLunsForPort"; vasa queryAssociatedLunsForPort ''
show "queryUniqueIdentifiersForLuns"; vasa queryUniqueIdentifiersForLuns "<arrayUniqueId>$ARRAY</arrayUniqueId>"
show "queryStorageLuns"; vasa queryStorageLuns ''
show "queryAssociatedCapabilityForLun"; vasa queryAssociatedCapabilityForLun ''
show "queryStorageContainerForArray"; vasa queryStorageContainerForArray "<arrayId>$ARRAY</arrayId>"
show "queryStorageContainer"; vasa queryStorageContainer "<containerId>$CONTAINER</containerId>"
show "queryUniqueIdentifiersForEntity"; vasa queryUniqueIdentifiersForEntity '<entityType>StorageCapability</entityType>'
show "queryStorageCapabilities"; vasa queryStorageCapabilities ''
show "queryCapabilityMetadata"; vasa queryCapabilityMetadata ''
show "queryCapabilityProfile"; vasa queryCapabilityProfile ''
show "queryCapabilityProfileForResource"; vasa queryCapabilityProfileForResource "<resourceID>$CONTAINER</resourceID>"
show "queryDefaultProfileForStorageContainer"; vasa queryDefaultProfileForStorageContainer "<containerId>$CONTAINER</containerId><entityType>Data</entityType>"
show "queryProtocolEndpointForArray"
vasa queryProtocolEndpointForArray "<arrayId>$ARRAY</arrayId>" | tee $TMP/out; PE=$(value return < $TMP/out)
show "queryProtocolEndpoint"; vasa queryProtocolEndpoint "<peId>$PE</peId>"
show "spaceStatsForStorageContainer"; vasa spaceStatsForStorageContainer "<containerId>$CONTAINER</containerId>"
show "getAlarms"; vasa getAlarms '<lastAlarmId>0</lastAlarmId>'
show "getEvents"; vasa getEvents '<lastEventId>0</lastEventId>'
V='xmlns:v="http://vvol.data.vasa.vim.vmware.com/xsd"'
show "setPEContext"; vasa setPEContext "<listOfHostPE $V><uniqueIdentifier xmlns=\"http://data.vasa.vim.vmware.com/xsd\">$PE</uniqueIdentifier><v:authType>None</v:authType><v:inBandId><v:lunId>$PE</v:lunId><v:protocolEndpointType>SCSI</v:protocolEndpointType></v:inBandId></listOfHostPE>"
show "setStorageContainerContext"; vasa setStorageContainerContext "<containerId>$CONTAINER</containerId><userId>vc1</userId>"
show "queryComplianceResult"; vasa queryComplianceResult "<compliance><objectId xmlns=\"http://compliance.policy.data.vasa.vim.vmware.com/xsd\">$CONTAINER</objectId><profileId xmlns=\"http://compliance.policy.data.vasa.vim.vmware.com/xsd\">7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1</profileId></compliance>"

D='xmlns:d="http://data.vasa.vim.vmware.com/xsd"'
show "createVirtualVolume"
vasa createVirtualVolume "<containerId>$CONTAINER</containerId><vvolType>Data</vvolType><storageProfile><profileId xmlns=\"http://profile.policy.data.vasa.vim.vmware.com/xsd\">7508ed62-e4a9-4cf1-9ef9-fb1f07b72bc1</profileId></storageProfile><sizeInMB>100</sizeInMB><metadata $D><d:parameterName>VMW_VVolName</d:parameterName><d:parameterValue>disk1</d:parameterValue></metadata><metadata $D><d:parameterName>VMW_VVolType</d:parameterName><d:parameterValue>Data</d:parameterValue></metadata>" | tee $TMP/out; TASK=$(value taskId < $TMP/out)
show "getTaskUpdate"
vasa getTaskUpdate "<taskId>$TASK</taskId>" | tee $TMP/out; VVOL=$(value result < $TMP/out)
show "bindVirtualVolume"
vasa bindVirtualVolume "<vvolId>$VVOL</vvolId><bindContext>host1</bindContext><containerCookie>iscsicookie</containerCookie>" | tee $TMP/bind
show "updateVirtualVolumeMetaData"; vasa updateVirtualVolumeMetaData "<vvolId>$VVOL</vvolId><keyValuePair $D><d:parameterName>VMW_VmID</d:parameterName><d:parameterValue>vm-42</d:parameterValue></keyValuePair>"
show "queryVirtualVolume by that metadata"; vasa queryVirtualVolume '<searchConstraint><key xmlns="http://vvol.data.vasa.vim.vmware.com/xsd">VMW_VmID</key><value xmlns="http://vvol.data.vasa.vim.vmware.com/xsd">vm-42</value></searchConstraint>'
show "queryVirtualVolumeInfo"; vasa queryVirtualVolumeInfo "<vvolId>$VVOL</vvolId>"
show "spaceStatsForVirtualVolume"; vasa spaceStatsForVirtualVolume "<vvolId>$VVOL</vvolId>"
show "unbindVirtualVolume"
vasa unbindVirtualVolume "<vvolHandle><uniqueIdentifier xmlns=\"http://data.vasa.vim.vmware.com/xsd\">$VVOL</uniqueIdentifier></vvolHandle><unbindContext>host1</unbindContext>"
show "deleteVirtualVolume"; vasa deleteVirtualVolume "<vvolId>$VVOL</vvolId>"
show "queryVirtualVolumeInfo of the deleted volume (refused)"; vasa queryVirtualVolumeInfo "<vvolId>$VVOL</vvolId>"

show "requestCSR, signed by the vCenter CA, then registerCASignedProviderCertificate"
vasa requestCSR '' | sed 's/.*<return>//; s/<\/return>.*//; s/&#xD;//g' > $TMP/host.csr
cat $TMP/host.csr
openssl x509 -req -in $TMP/host.csr -copy_extensions copy -CA $TMP/vc.crt -CAkey $TMP/vc.key -CAcreateserial -days 30 -out $TMP/host.crt 2> /dev/null
vasa registerCASignedProviderCertificate "<providerCert>$(sed '1d;$d' $TMP/host.crt)&#13;&#10;</providerCert><forceApply>true</forceApply>"
openssl x509 -in $TMP/host.crt -noout -fingerprint -sha1
show "a minute after registerCACertificatesAndCRLs the hosts restart (now asking for client certificates) and serve that certificate"
for i in $(seq 1 30); do
    curl -s --cacert $TMP/vc.crt --ciphers DEFAULT@SECLEVEL=0 $VASA/version.xml > /dev/null && echo "served, signed by the vCenter CA" && break
    sleep 5
done
curl -s --cacert $TMP/vc.crt -b $TMP/cookies -H 'Content-Type: application/soap+xml; charset=utf-8; action="urn:queryArrays"' \
    --data "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Body><queryArrays xmlns=\"$NS\"/></s:Body></s:Envelope>" $VASA/services/vasa2

show "GetVasaInfo (SOAP 8811): the provider URL and the certificate thumbprint"
cs GetVasaInfo ''
show "ResetVasa with an unknown MAC (refused)"
cs ResetVasa '<bindToInterfaceMac>02:00:00:00:00:99</bindToInterfaceMac>'
if [ -n "$MAC" ]; then
    show "ResetVasa $MAC: certificates regenerated, the hosts restarted at the interface's address"
    cs ResetVasa "<bindToInterfaceMac>$MAC</bindToInterfaceMac>"
    URL=$(cs GetVasaInfo '' | tee $TMP/out | grep -o 'https://[^<]*')
    cat $TMP/out; echo; curl -s $TLS $URL
fi
show "ResetVasa with no MAC: binding cleared, certificates regenerated, the hosts restarted"
cs ResetVasa '<bindToInterfaceMac></bindToInterfaceMac>'
cs GetVasaInfo ''
echo; curl -s $TLS $VASA/version.xml
rm -rf $TMP
